using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.LifecycleEvents;
using WinRT.Interop;
using System.Runtime.InteropServices;
using System;

namespace DALRIRA;

public static class MauiProgram
{
    [DllImport("shell32.dll")]
    private static extern uint ExtractIconEx(string lpszFile, int nIconIndex, 
        IntPtr[] phiconLarge, IntPtr[] phiconSmall, uint nIcons);
        
    [DllImport("user32.dll")]
    private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
            }).ConfigureLifecycleEvents(events =>
            {
                events.AddWindows(win =>
                {
                    win.OnWindowCreated(window =>
                    {
                        var hWnd = WindowNative.GetWindowHandle(window);
                        string exePath = Environment.ProcessPath;
                        if (string.IsNullOrEmpty(exePath)) return;
                        
                        IntPtr[] icons = new IntPtr[1];
                        IntPtr[] smallIcons = new IntPtr[1];
                        
                        ExtractIconEx(exePath, 0, icons, smallIcons, 1);
                        
                        if (icons[0] != IntPtr.Zero) SendMessage(hWnd, 0x0080, new IntPtr(1), icons[0]); // Big
                        if (smallIcons[0] != IntPtr.Zero) SendMessage(hWnd, 0x0080, new IntPtr(0), smallIcons[0]); // Small
                    });
                });
            });

        builder.Services.AddMauiBlazorWebView();


        builder.Services.AddSingleton<TabService>();
        builder.Services.AddSingleton<ITabManager, TabManager>();
        builder.Services.AddScoped<ProjectsService>();
        builder.Services.AddScoped<VehicleService>();
        builder.Services.AddScoped<PeopleService>();
        builder.Services.AddSingleton<ProjectPersistenceService>();
        builder.Services.AddSingleton<SavedVariablesService>();
        builder.Services.AddSingleton<VariableDragService>();
        builder.Services.AddSingleton<IFavoritesService, FavoritesService>();
        builder.Services.AddSingleton<DALRIRA.Features.FormulaSuggestion.IFormulaSuggestionService, DALRIRA.Features.FormulaSuggestion.FormulaSuggestionService>();
        builder.Services.AddSingleton<IProjectTemplateService, ProjectTemplateService>();
        builder.Services.AddSingleton<ICustomTemplateService, CustomTemplateService>();
        builder.Services.AddHttpClient<DataProvider.Contracts.IVinDecoderService, VinDecoderService>();
        builder.Services.AddSingleton<DataProvider.Contracts.IVehicleSpecsService, VehicleSpecsService>();
        builder.Services.AddSingleton<LicenseService>();
        
#if DEBUG
        builder.Services.AddBlazorWebViewDeveloperTools();
        builder.Logging.AddDebug();
#endif

        var app = builder.Build();

        var licenseService = app.Services.GetRequiredService<LicenseService>();
        licenseService.CheckLicense();

        return app;
    }
}
