using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.Logging;
using DALRIRA.Features.FormulaSuggestion;

namespace DALRIRA;

public static class MauiProgram
{
	public static MauiApp CreateMauiApp()
	{
		var builder = MauiApp.CreateBuilder();
		builder
            .UseMauiApp<App>()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("Inter-Regular.ttf", "InterRegular");
                fonts.AddFont("NewYork.ttf", "NewYork");
                fonts.AddFont("NewYorkBold.ttf", "NewYorkBold");
                fonts.AddFont("NewYorkExtraLargeBold.ttf", "NewYorkExtraLargeBold");

            });

		builder.Services.AddMauiBlazorWebView();

		builder.Services.AddHttpClient();
		builder.Services.AddDVServices();
		builder.Services.AddSingleton<ITabManager,TabManager>();
		builder.Services.AddSingleton<IFormulaSuggestionService, FormulaSuggestionService>();

		#if DEBUG
        builder.Services.AddBlazorWebViewDeveloperTools();
        builder.Logging.AddDebug();
		#endif

		return builder.Build();
	}
}
