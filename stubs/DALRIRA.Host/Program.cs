// Stand-in for the Windows head (WinUI/App.xaml.cs) and the MAUI platform under it: builds the
// app, asks it for its window, and serves that window's BlazorWebView to a browser on 127.0.0.1.
using DALRIRA;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

var port = args.Length > 0 ? int.Parse(args[0]) : 5080;

var app = MauiProgram.CreateMauiApp();
var window = (Window)app.Services.GetRequiredService<IApplication>().CreateWindow(null);
var webView = (BlazorWebView)((ContentPage)window.Page!).Content;

var host = new BlazorWebViewHost(app.Services, webView, port);
foreach (var root in webView.RootComponents)
{
    var parameters = root.Parameters is null ? ParameterView.Empty : ParameterView.FromDictionary(root.Parameters);
    await host.AddRootComponentAsync(root.ComponentType!, root.Selector!, parameters);
}

// The start path, as the Windows handler navigates to it; here it prints the address to open.
host.Navigate("/");
await host.RunAsync();
