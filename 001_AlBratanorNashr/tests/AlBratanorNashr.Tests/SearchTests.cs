/*
 * Types into the search dialog and checks its result rows and its aya and sura counts. It also
 * checks that a two-letter term lists nothing, and that choosing a row opens the aya's page with
 * it highlighted and hides the dialog.
 */
using Al_Bratanor_Nashr.Components.Modals;
using Bunit;

namespace AlBratanorNashr.Tests;

public class SearchTests
{
    [Fact]
    public void SearchListsAyasCountsAndOpensTheChosenAyaHighlighted()
    {
        using var context = TestApp.Context();
        var home = ReaderTests.RenderReader(context);
        var search = home.FindComponent<SearchModal>();

        search.Find("input").Input("الله");
        var rows = search.FindAll("tbody tr");
        Assert.Equal(["1", "612", "612"], rows.Select(c => c.Children[3].TextContent));
        Assert.Equal(["[", "ï", "ï"], rows.Select(c => c.Children[1].TextContent));
        Assert.Contains("ٱللَّهُ ٱلصَّمَدُ 2", rows[2].Children[2].InnerHtml);
        Assert.Contains("عدد الآيات: 3", search.Markup);
        Assert.Contains("عدد السور: 2", search.Markup);

        // Every earlier match contains this two-letter term, yet it lists no rows.
        search.Find("input").Input("ال");
        Assert.Empty(search.FindAll("tbody tr"));
        Assert.Contains("عدد الآيات: 0", search.Markup);

        search.Find("input").Input("الصمد");
        search.Find("tbody tr").Click();
        // The chosen aya's anchor on page 612 gets the aya_highlighted class.
        Assert.Contains("<a id=\"a112_2\" class=\"aya_highlighted\">", home.Markup);
        Assert.Contains("quran_font_612", home.Markup);
        Assert.Equal("#Search", context.JSInterop.VerifyInvoke("hideBootStrapModal").Arguments.Single());
    }
}
