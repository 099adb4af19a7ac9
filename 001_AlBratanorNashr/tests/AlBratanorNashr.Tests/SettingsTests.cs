/*
 * Sets every control of the settings dialog, saves, and reloads the settings to confirm that each
 * value round-trips. It also checks the click hit-test on a NasherRectangle at its edges and just
 * outside them.
 */
using Al_Bratanor_Nashr.Components.Modals;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.ViewModels;
using Bunit;

namespace AlBratanorNashr.Tests;

public class SettingsTests
{
    [Fact]
    public void SaveWritesTheChosenSettingsAndTheyLoadBack()
    {
        using var context = TestApp.Context();
        var settings = context.Render<SettingsModal>();
        Assert.DoesNotContain("alert-warning", settings.Markup);

        settings.Find("select").Change("en");
        // Picking another language at once shows the warning text that was absent when the dialog
        // opened.
        Assert.Contains("يجب إعادة تشغيل البرنامج", settings.Markup);
        settings.Find("#copytypefontface").Change("fontface");
        settings.Find("#HasBrackets_FALSE").Change("False");
        settings.FindAll(".circlebutton")[0].Click();
        settings.Find("#AttributionFontSize").Change("20");
        settings.Find("#attributiontypefull").Change("full");
        settings.Find("#HasQal").Change(true);
        settings.FindAll(".dropdown")[0].QuerySelectorAll(".dropdown-item")[3].Click();
        settings.Find(".modal-footer .btn-primary").Click();

        Assert.Equal("#Settings", context.JSInterop.VerifyInvoke("hideBootStrapModal").Arguments.Single());
        Assert.Equal("en", System.Globalization.CultureInfo.DefaultThreadCurrentUICulture!.Name);
        // With the in-memory settings cleared, the values checked below can only come from
        // LoadSettings.
        SettingsHelper.Settings = null;
        SettingsHelper.LoadSettings();
        var saved = SettingsHelper.Settings!;
        Assert.Equal(("en", "fontface", false, 17, 20, "full", true, "#B22222"),
            (saved.Language, saved.CopyType, saved.HasBrackets, saved.FontSize, saved.AttributionFontSize, saved.AttributionType, saved.HasQal, saved.FontColor));
        // This restores Arabic, which later tests' Arabic assertions expect.
        LanguageHelper.SetCurrentLanguage("ar");
    }

    /// <summary>
    /// The rectangle spans x 10 to 110 and y 20 to 70, with the edges counted as inside.
    /// </summary>
    [Theory]
    [InlineData(10, 20, true)]
    [InlineData(110, 70, true)]
    [InlineData(9.5, 20, false)]
    [InlineData(50, 70.5, false)]
    public void ClickIsInsideTheElementsRectangle(double x, double y, bool inside)
    {
        var element = new NasherRectangle { X = 10, Y = 20, Width = 100, Height = 50 };
        Assert.Equal(inside, new HtmlHelper().IsClickInsideHtmlElement(element, x, y));
    }
}
