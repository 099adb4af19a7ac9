/*
 * Drives the Home reader through bUnit. It renders Home, waits for the pagination bar, then uses
 * pagination, the sura list, the go-to-page dialog and the context menu. The shown page is read
 * from the quran_font_<n> class, and the page-number parser is also checked directly.
 */
using Al_Bratanor_Nashr.Components.Modals;
using Al_Bratanor_Nashr.Components.Pages;
using Al_Bratanor_Nashr.Helpers.Classes;
using Bunit;

namespace AlBratanorNashr.Tests;

public class ReaderTests
{
    /// <summary>
    /// Home as the browser shows it once the splash is gone.
    /// </summary>
    internal static IRenderedComponent<Home> RenderReader(BunitContext context)
    {
        var home = context.Render<Home>();
        // Find calls fail until .pagination-container exists, so this helper waits up to five
        // seconds for it.
        home.WaitForElement(".pagination-container", TimeSpan.FromSeconds(5));
        return home;
    }

    static string ShownPage(IRenderedComponent<Home> home) =>
        home.Find(".quran_font").ClassList.Single(c => c.StartsWith("quran_font_"))["quran_font_".Length..];

    [Fact]
    public void PaginationMovesBetweenPagesAndStopsAtBothEnds()
    {
        using var context = TestApp.Context();
        var home = RenderReader(context);
        Assert.Equal("1", ShownPage(home));
        Assert.Contains("<a id=\"a1_1\">", home.Markup);

        // Buttons are found by their title attributes. Stepping back from page 1 leaves the reader
        // on page 1.
        home.Find("[title='الصفحة السابقة']").Click();
        Assert.Equal("1", ShownPage(home));
        home.Find("[title='الصفحة التالية']").Click();
        Assert.Equal("2", ShownPage(home));
        Assert.Contains("<a id=\"a2_1\">", home.Markup);

        home.Find("[title='الصفحة الأخيرة']").Click();
        Assert.Equal("612", ShownPage(home));
        Assert.Equal(3, home.FindAll(".suratitle").Count);
        Assert.Equal("ﱖ", home.Find("#part").TextContent);
        home.Find("[title='الصفحة التالية']").Click();
        Assert.Equal("612", ShownPage(home));

        home.Find("[title='الصفحة الأولى']").Click();
        Assert.Equal("1", ShownPage(home));

        home.Find(".pagination-text").Change("2");
        Assert.Equal("2", ShownPage(home));
        // A number past the end clamps to 612, and the field is rewritten to match.
        home.Find(".pagination-text").Change("9999");
        Assert.Equal("612", ShownPage(home));
        Assert.Equal("612", home.Find(".pagination-text").GetAttribute("value"));
    }

    /// <summary>
    /// Input below 1 gives 1 and input above 612 gives 612. Unparsable or empty input keeps the
    /// current page, and an unparsable current page gives 1.
    /// </summary>
    [Theory]
    [InlineData("0", "5", 1)]
    [InlineData("613", "5", 612)]
    [InlineData("-3", "5", 1)]
    [InlineData("42", "5", 42)]
    [InlineData("abc", "5", 5)]
    [InlineData("", "7", 7)]
    [InlineData("abc", "x", 1)]
    public void PageNumberIsNormalised(string typed, string current, int expected)
    {
        // CurrentPage is static, so each case sets it before calling.
        PageNumberCalculator.CurrentPage = current;
        Assert.Equal(expected, PageNumberCalculator.CalculatePageNumber(typed));
    }

    [Fact]
    public void SuraListAndGoToPageLoadTheChosenPageAndClose()
    {
        using var context = TestApp.Context();
        var home = RenderReader(context);

        var sura = home.FindComponent<SuraListModal>();
        Assert.Equal(114, sura.FindAll("tr").Count);
        // Row index 111 is sura 112, whose start page is 612.
        sura.FindAll("tr")[111].Click();
        Assert.Equal("612", ShownPage(home));

        var goToPage = home.FindComponent<GoToPageModal>();
        // The field shows 612, so the dialog received the new current page.
        Assert.Equal("612", goToPage.Find("#GoToPageNumber").GetAttribute("value"));
        goToPage.Find("#GoToPageNumber").Change("2");
        goToPage.Find(".btn-primary").Click();
        Assert.Equal("2", ShownPage(home));
        Assert.Equal(["#SuraList", "#GoToPage"], context.JSInterop.Invocations["hideBootStrapModal"].Select(c => c.Arguments.Single()));
    }

    [Fact]
    public void ContextMenuOpensEachDialog()
    {
        using var context = TestApp.Context();
        var home = RenderReader(context);

        // The second page-item opens the menu through showBootStrapModal; WaitForAssertion allows
        // for that call arriving asynchronously.
        home.FindAll(".page-item")[1].Click();
        home.WaitForAssertion(() => Assert.Equal("#ContextMenu", context.JSInterop.VerifyInvoke("showBootStrapModal").Arguments.Single()));
        var targets = home.FindComponent<ContextMenuModal>().FindAll("[data-bs-toggle='modal']").Select(c => c.GetAttribute("data-bs-target")!);
        foreach (var target in targets)
            Assert.Single(home.FindAll(target + ".modal"));
        Assert.Equal(7, targets.Count());
    }
}
