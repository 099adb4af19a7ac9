/*
 * Sets up the MAUI host. It registers the window, the Blazor web view, the helper singletons and
 * localization. It copies the database before registering its context, then loads saved settings
 * and applies their language before building.
 */
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Helpers;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.Helpers.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace Al_Bratanor_Nashr;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = Microsoft.Maui.Hosting.MauiApp.CreateBuilder();
        builder.UseMauiApp<App>().ConfigureFonts(fonts =>
        {
            fonts.AddFont("arfonts-sst-arabic-light.ttf", "SST Arabic Light");
        });
            
        // This is a singleton, so App receives the one window instance that CreateWindow later
        // returns.
        builder.Services.AddSingleton<NasherMainWindow>();
        builder.Services.AddMauiBlazorWebView();

        builder.Services.AddSingleton<IAdminHelper, AdminHelper>();
        builder.Services.AddSingleton<IFontHelper, FontHelper>();
        builder.Services.AddSingleton<IHtmlHelper, HtmlHelper>();
            
        builder.Services.AddLocalization();

        // Waits synchronously until the copy finishes, so the database file is in place before
        // NasherContext is registered.
        DatabaseHelper.CopyDatabaseAsync().Wait();

        builder.Services.AddDbContext<NasherContext>();

        SettingsHelper.LoadSettings();

        // Sync Language with Saved Settings
        if (SettingsHelper.Settings != null)
            LanguageHelper.SetCurrentLanguage(SettingsHelper.Settings.Language);

        return builder.Build();
    }
}
