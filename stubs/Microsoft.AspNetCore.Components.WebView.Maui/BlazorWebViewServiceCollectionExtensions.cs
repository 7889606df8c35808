// Stand-in for AddMauiBlazorWebView of Microsoft.AspNetCore.Components.WebView.Maui: registers
// the real Blazor WebView services.
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.Extensions.DependencyInjection;

public static class BlazorWebViewServiceCollectionExtensions
{
    public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services)
    {
        services.AddBlazorWebView();
        return services;
    }
}
