using DataProvider.Services;
using DALRIRA.Features.FormulaSuggestion;
using DataProvider.Contracts;
using Microsoft.Maui.LifecycleEvents;

namespace DALRIRA;

/// <summary>
/// Builds the app host: Windows window setup, service registrations, then startup work that needs
/// the built container.
/// </summary>
public static class MauiProgram
{
    /// <summary>
    /// Unicode marshalling keeps executable paths with non-ASCII characters intact.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("shell32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern uint ExtractIconEx(string lpszFile, int nIconIndex, IntPtr[]? phiconLarge, IntPtr[]? phiconSmall, uint nIcons);

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>().ConfigureFonts(fonts => { fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular"); });

        builder.ConfigureLifecycleEvents(events =>
            {
#if WINDOWS
                events.AddWindows(win =>
                        win.OnWindowCreated(window =>
                            {
                                var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(window);

                                // Load the app icon from the executable and set it on the window
                                // so the title bar and taskbar use the same icon.
                                var exePath = Environment.ProcessPath;
                                // ProcessPath can be null or empty; then the window keeps its
                                // default icon, and only maximizing runs.
                                if (!string.IsNullOrEmpty(exePath))
                                {
                                    var largeIcons = new IntPtr[1];
                                    var smallIcons = new IntPtr[1];
                                    // Asks for one icon of each size at index 0. The return value
                                    // is ignored, so a failed extraction shows up only as zero
                                    // handles below.
                                    ExtractIconEx(exePath, 0, largeIcons, smallIcons, 1);

                                    if (largeIcons[0] != IntPtr.Zero)
                                    {
                                        // 0x0080 = WM_SETICON, 1 = ICON_BIG
                                        SendMessage(hwnd, 0x0080, new IntPtr(1), largeIcons[0]);
                                    }

                                    if (smallIcons[0] != IntPtr.Zero)
                                    {
                                        // 0 = ICON_SMALL
                                        SendMessage(hwnd, 0x0080, new IntPtr(0), smallIcons[0]);
                                    }
                                }

                                // Converts the native handle to an AppWindow, which is what
                                // exposes the presenter.
                                var windowId = Microsoft.UI.Win32Interop.GetWindowIdFromWindow(hwnd);
                                var appWindow = Microsoft.UI.Windowing.AppWindow.GetFromWindowId(windowId);
                                // Only an overlapped presenter can be maximized. Under any other
                                // presenter the window stays at its default size.
                                if (appWindow.Presenter is Microsoft.UI.Windowing.OverlappedPresenter presenter)
                                {
                                    presenter.Maximize();
                                }
                            }
                        )
                );
#endif
            }
        );

        // Scoped services below live as long as the BlazorWebView's scope; singletons are shared
        // across the whole app.
        builder.Services.AddMauiBlazorWebView();

        // Register the global Tab Manager to handle tab lifecycle and navigation
        builder.Services.AddSingleton<TabService>();
        // TabService takes ITabManager in its constructor. Both are singletons, so every component
        // sees one tab list.
        builder.Services.AddSingleton<ITabManager, TabManager>();

        // Register the Projects service to manage project data and lifecycle
        builder.Services.AddScoped<ProjectsService>();

        // Register the Vehicles service to manage vehicle data and lifecycle
        builder.Services.AddScoped<VehicleService>();

        // Register the People service to manage people data and lifecycle
        builder.Services.AddScoped<PeopleService>();

        // Register the project persistence service
        builder.Services.AddSingleton<ProjectPersistenceService>();

        // Register the saved variables service for quick-access variables
        builder.Services.AddSingleton<SavedVariablesService>();

        // Register the variable drag service for cross-component favorites drag/drop
        builder.Services.AddSingleton<VariableDragService>();

        // Register the favorites service for reusable favorite calculations
        builder.Services.AddSingleton<IFavoritesService, FavoritesService>();

        // Register the formula suggestion service for formula name suggestions
        builder.Services.AddSingleton<IFormulaSuggestionService, FormulaSuggestionService>();
        // Registered by concrete type, so components that inject the state share one instance.
        builder.Services.AddSingleton<Features.FormulaSuggestion.FormulaSuggestionState>();

        // Register the project template service for base project templates
        builder.Services.AddSingleton<IProjectTemplateService, ProjectTemplateService>();

        // Register the custom template service for user-created project templates
        builder.Services.AddSingleton<ICustomTemplateService, CustomTemplateService>();

        // Register the VIN decoder service for automatic vehicle specification lookup
        builder.Services.AddHttpClient<IVinDecoderService, VinDecoderService>();

        // Register the vehicle specs service for vehicle specification lookup
        builder.Services.AddSingleton<IVehicleSpecsService, VehicleSpecsService>();

        // Register the license service for app activation
        builder.Services.AddSingleton<LicenseService>();

        // Register update services for the in-app update pipeline.
        builder.Services.AddHttpClient<UpdateCheckService>();
        // Typed clients get their HttpClient from the factory, so these services are not
        // registered as singletons.
        builder.Services.AddHttpClient<UpdateInstallService>();

        // Services can only be resolved after Build, so the licence check and cleanup must follow
        // this line.
        var app = builder.Build();

        // Kick off license validation as early as possible so the gate
        // component doesn't have to do it after it renders.
        var licenseService = app.Services.GetRequiredService<LicenseService>();
        // Main reads IsLicensed on each render and re-renders on OnStatusChanged, so a status that
        // changes after startup still updates the gate.
        licenseService.CheckLicense();

        // Saved favourites are read once, before NavMenu first lists them.
        app.Services.GetRequiredService<IFavoritesService>().LoadAsync().GetAwaiter().GetResult();

        // Clean up any leftover updater run directories from previous updates.
        _ = Task.Run(() => UpdateInstallService.CleanUpUpdaterRunDirs());

        // Directory cleanup runs in the background and may still be running when the app is
        // returned.
        return app;
    }
}
