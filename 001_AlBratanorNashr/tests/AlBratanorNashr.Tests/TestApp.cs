using Bunit;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Al_Bratanor_Nashr.Helpers.Classes;
using NasherHost;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlBratanorNashr.Tests;

/// <summary>
/// Starts the app as the host does, each time on a fresh local data folder.
/// </summary>
internal static class TestApp
{
    public static string UseNewDataFolder()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        return folder;
    }

    public static Window Start()
    {
        UseNewDataFolder();
        return PlatformStandIn.CreateWindow();
    }

    /// <summary>
    /// A bUnit context holding the app's registrations, copied as the host copies them.
    /// </summary>
    public static BunitContext Context()
    {
        Start();
        PageNumberCalculator.CurrentPage = "1";
        var context = new BunitContext();
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        foreach (var service in BlazorWebViewServices.Services!)
            context.Services.TryAdd(service);
        return context;
    }
}
