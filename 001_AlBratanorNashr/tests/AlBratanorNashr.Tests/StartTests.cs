/*
 * Starts the app through TestApp and checks the result: the database file, the window's title,
 * right-to-left flow and size, and a BlazorWebView hosting Routes at #app from wwwroot/index.html.
 * It also checks that a saved language applies to a newly created window, and checks the
 * screen-based scale and centring maths.
 */
using Al_Bratanor_Nashr;
using Al_Bratanor_Nashr.Components;
using Al_Bratanor_Nashr.Helpers.Classes;
using Microsoft.AspNetCore.Components.WebView.Maui;
using System.Globalization;

namespace AlBratanorNashr.Tests;

public class StartTests
{
    [Fact]
    public void StartCreatesTheDatabaseAndTheWindowWithTheReader()
    {
        var window = TestApp.Start();

        Assert.True(File.Exists(DatabaseHelper.DatabasePath));
        Assert.IsType<NasherMainWindow>(window);
        Assert.Equal("البرتانور ناشر", window.Title);
        Assert.Equal(FlowDirection.RightToLeft, window.FlowDirection);
        Assert.Equal((612d, 900d), (window.Width, window.Height));
        var webView = Assert.IsType<BlazorWebView>(Assert.IsType<MainPage>(window.Page).Content);
        Assert.Equal("wwwroot/index.html", webView.HostPage);
        var root = Assert.Single(webView.RootComponents);
        Assert.Equal(("#app", typeof(Routes)), (root.Selector, root.ComponentType));
        Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, webView.HostPage!)));
    }

    [Fact]
    public void SavedLanguageIsAppliedAtStart()
    {
        TestApp.Start();
        SettingsHelper.Settings!.Language = "en";
        SettingsHelper.SaveSettings();

        // A window created after saving picks up the language, so its title and flow switch to
        // English and left-to-right.
        var window = NasherHost.PlatformStandIn.CreateWindow();

        Assert.Equal("en", CultureInfo.CurrentUICulture.Name);
        Assert.Equal("Al-Bratanor Nashr", window.Title);
        Assert.Equal(FlowDirection.LeftToRight, window.FlowDirection);
        LanguageHelper.SetCurrentLanguage("ar");
    }

    [Fact]
    public void ScaleFollowsTheScreenHeightAndCentresTheWindow()
    {
        var screen = ScaleHelper.ScreenSize;
        try
        {
            ScaleHelper.ScreenSize = new Size(1600, 900);
            // A window 900 high on a 1600 by 900 screen scales to 0.8.
            Assert.Equal(0.8, ScaleHelper.CalculateScale(900), 6);
            var offset = ScaleHelper.GetScreenCenterOffset(489.6, 720);
            // The offsets are half the leftover space: (1600 − 489.6) / 2 = 555.2 and (900 − 720)
            // / 2 = 90.
            Assert.Equal((555.2, 90), (Math.Round(offset.X, 6), offset.Y));

            ScaleHelper.ScreenSize = Size.Zero;
            // With no known screen size, the scale is 1 and the offset is zero.
            Assert.Equal(1, ScaleHelper.CalculateScale(900));
            Assert.Equal(Point.Zero, ScaleHelper.GetScreenCenterOffset(612, 900));
        }
        finally
        {
            // ScreenSize is static, so it is restored for the other tests.
            ScaleHelper.ScreenSize = screen;
        }
    }
}
