using Bunit;
using Microsoft.Maui.Hosting;

namespace DALRIRA.Tests.UI;

/// <summary>
/// A bunit context whose services are the ones MauiProgram.CreateMauiApp() builds, so components
/// run on the program's own registrations. JS calls are answered loosely.
/// </summary>
public class AppTestContext : BunitContext
{
    public MauiApp App { get; } = MauiProgram.CreateMauiApp();

    public AppTestContext()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddFallbackServiceProvider(App.Services);
    }

    public T Get<T>() where T : notnull => (T)App.Services.GetService(typeof(T))!;
}
