// Stand-in for WebView2: serves the BlazorWebView of the app's window on 127.0.0.1 with Blazor
// Server, so the app runs in a browser here.
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.FileProviders;
using NasherHost;

var window = PlatformStandIn.CreateWindow();
var webView = (BlazorWebView)((ContentPage)window.Page!).Content;
var hostPage = Path.Combine(AppContext.BaseDirectory, webView.HostPage!);
var files = new StaticFileOptions { FileProvider = new PhysicalFileProvider(Path.GetDirectoryName(hostPage)!) };

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
if (builder.Configuration["urls"] == null)
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
foreach (var service in BlazorWebViewServices.Services!)
    builder.Services.TryAdd(service);
builder.Services.AddServerSideBlazor(options =>
{
    foreach (var component in webView.RootComponents)
        options.RootComponents.RegisterForJavaScript(component.ComponentType!, component.ComponentType!.FullName!);
});

var app = builder.Build();
var adds = string.Concat(webView.RootComponents.Select(c =>
    $"Blazor.rootComponents.add(document.querySelector('{c.Selector}'), '{c.ComponentType!.FullName}', {{}});"));
// Unlike the blazor.webview.js shipped with BlazorWebView, this script loads Blazor Server over
// the hub and adds each root component by selector.
app.MapGet("/_framework/blazor.webview.js", () => Results.Content(
    "const s = document.createElement('script'); s.src = '_framework/blazor.server.js'; s.setAttribute('autostart', 'false');\n" +
    $"s.onload = () => Blazor.start().then(() => {{ {adds} }});\ndocument.head.appendChild(s);", "text/javascript"));
app.UseStaticFiles();
app.UseStaticFiles(files);
app.MapBlazorHub();
app.MapFallbackToFile(Path.GetFileName(hostPage), files);
app.Run();
