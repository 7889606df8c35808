/*
 * Checks the start-up path. A fresh context is unlicensed, and the application builds a window
 * whose web view mounts Main into #app on the host page. The shipped host page must contain that
 * mount element, and the licence page must show the machine code and reject a malformed key. MAUI
 * window and page types are built directly without running the app.
 */
using System.Text.Json;
using Bunit;
using DALRIRA.Pages;
using DataProvider.Services;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace DALRIRA.Tests.UI;

public class StartTests
{
    [Fact]
    public void The_app_starts_unlicensed_with_a_window_whose_web_view_mounts_Main_on_the_shipped_host_page()
    {
        using var ctx = new AppTestContext();
        Assert.False(ctx.Get<LicenseService>().IsLicensed);

        // Passes a null activation state when building the window.
        var window = Assert.IsType<Window>(ctx.Get<IApplication>().CreateWindow(null));
        var webView = Assert.IsType<BlazorWebView>(Assert.IsType<MainPage>(window.Page).Content);
        var root = Assert.Single(webView.RootComponents);
        Assert.Equal(("#app", typeof(Main)), (root.Selector, root.ComponentType));
        Assert.Equal("wwwroot/index.html", webView.HostPage);

        // The build's static-web-assets manifest maps the host page (wwwroot served from "/") to
        // the file it ships.
        using var manifest = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DALRIRA.staticwebassets.runtime.json")));
        // The index.html asset entry gives a content root index and a sub-path. Joined together
        // they locate the actual file on disk.
        var asset = manifest.RootElement.GetProperty("Root").GetProperty("Children").GetProperty("index.html").GetProperty("Asset");
        var contentRoot = manifest.RootElement.GetProperty("ContentRoots")[asset.GetProperty("ContentRootIndex").GetInt32()].GetString()!;
        // The shipped page must contain the element the root component's #app selector targets.
        Assert.Contains("<div id=\"app\">", File.ReadAllText(Path.Combine(contentRoot, asset.GetProperty("SubPath").GetString()!)));

        // Main shows only the licence page while unlicensed.
        var main = ctx.Render<Main>();
        Assert.Contains("Software Activation Required", main.Markup);
        Assert.Empty(main.FindAll("nav"));
    }

    [Fact]
    public void Licence_page_shows_the_machine_code_and_refuses_a_bad_key()
    {
        using var ctx = new AppTestContext();
        var page = ctx.Render<LicensePage>();

        Assert.Equal(ctx.Get<LicenseService>().GetFormattedMachineCode(), page.Find(".license-code").TextContent);
        page.Find("#license-key-input").Input("not-a-key");
        page.Find(".license-activate-btn").Click();

        // The error may appear after the click's handler completes, so the assertion retries until
        // it shows.
        page.WaitForAssertion(() => Assert.Equal("Invalid license key format.", page.Find(".license-error").TextContent));
        Assert.False(ctx.Get<LicenseService>().IsLicensed);
    }
}
