// Stand-in for BlazorWebView of Microsoft.AspNetCore.Components.WebView.Maui: the MAUI view that
// names the host page and the root components. It draws nothing; BlazorWebViewHost serves what it
// names to a browser.
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui", "Microsoft.AspNetCore.Components.WebView.Maui")]

namespace Microsoft.AspNetCore.Components.WebView.Maui;

public class BlazorWebView : View
{
    /// <summary>The host page, relative to the app's static files (wwwroot/index.html).</summary>
    public string? HostPage { get; set; }

    public RootComponentsCollection RootComponents { get; } = new();
}

public class RootComponentsCollection : List<RootComponent>
{
}

/// <summary>A component mounted on the element that the CSS selector finds in the host page.</summary>
public class RootComponent
{
    public string? Selector { get; set; }

    public Type? ComponentType { get; set; }

    public IDictionary<string, object?>? Parameters { get; set; }
}
