using Bunit;
using DALRIRA.Pages;
using DataProvider.Services;

namespace DALRIRA.Tests.UI;

public class StartTests
{
    [Fact]
    public void Main_shows_only_the_licence_page_while_unlicensed()
    {
        using var ctx = new AppTestContext();
        Assert.False(ctx.Get<LicenseService>().IsLicensed);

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

        page.WaitForAssertion(() => Assert.Equal("Invalid license key format.", page.Find(".license-error").TextContent));
        Assert.False(ctx.Get<LicenseService>().IsLicensed);
    }
}
