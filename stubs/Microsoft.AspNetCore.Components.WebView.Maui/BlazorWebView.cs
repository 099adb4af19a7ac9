// Stand-in for Microsoft.AspNetCore.Components.WebView.Maui, which is not served here: BlazorWebView,
// RootComponent and AddMauiBlazorWebView, as MainPage and MauiProgram use them. The web host in
// stubs/NasherHost shows the view in a browser instead of WebView2.
using System.Collections.ObjectModel;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui", "Microsoft.AspNetCore.Components.WebView.Maui")]

namespace Microsoft.AspNetCore.Components.WebView.Maui
{
    public class BlazorWebView : View
    {
        /// <summary>
        /// Path of the host page, relative to the app's output folder.
        /// </summary>
        public string? HostPage { get; set; }

        public ObservableCollection<RootComponent> RootComponents { get; } = new();
    }

    public class RootComponent
    {
        public string? Selector { get; set; }
        public Type? ComponentType { get; set; }
        public IDictionary<string, object?>? Parameters { get; set; }
    }

    /// <summary>
    /// The service collection the app registered its services in, kept for the host.
    /// </summary>
    public static class BlazorWebViewServices
    {
        public static IServiceCollection? Services { get; internal set; }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class BlazorWebViewServiceCollectionExtensions
    {
        public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services)
        {
            BlazorWebViewServices.Services = services;
            return services;
        }
    }
}
