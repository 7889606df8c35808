/*
 * Windows entry point for the MAUI app; it stores WebView2 user data under the user's local app
 * data folder, then starts the app through MauiProgram.
 */
using Microsoft.Maui;
using Microsoft.UI.Xaml;
using System;
using System.IO;

using WinRT;

namespace DALRIRA.WinUI;

/// <summary>
/// Classe d'application Windows pour l'application MAUI.
/// </summary>
public partial class App : MauiWinUIApplication
{
    public App()
    {
        // Set before InitializeComponent runs.
        Environment.SetEnvironmentVariable(
            "WEBVIEW2_USER_DATA_FOLDER",
            Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "WelleTia", "WebView2"));
        this.InitializeComponent();
    }

    protected override Microsoft.Maui.Hosting.MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
