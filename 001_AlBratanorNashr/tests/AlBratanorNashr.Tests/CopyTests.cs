/*
 * Checks the text produced by copying: selected words through Home.ParseCopiedQuran, a verse range
 * through the copy-range dialog, and a thomn through the thomn dialog. Each result's Copy string
 * and sura and aya bounds are compared exactly, including coloured spans and the page-font output
 * used when CopyType is fontface.
 */
using Al_Bratanor_Nashr.Components.Modals;
using Al_Bratanor_Nashr.Components.Pages;
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Helpers.Classes;
using Bunit;

namespace AlBratanorNashr.Tests;

public class CopyTests
{
    [Fact]
    public void SelectedWordsCopyWithAyaNumbersMarksAndRange()
    {
        using var context = TestApp.Context();
        // This replaces the database with the two-page data from DatabaseTests before Home
        // renders. Only the seeded file matters, so the returned context is disposed at once.
        DatabaseTests.SeedOwnData().Dispose();
        context.Render<Home>();

        // The ids are passed out of order but come out in word order 3, 4, 5. The star word gets a
        // coloured span, and the aya number 2 follows word 5, which ends that aya.
        var one = Home.ParseCopiedQuran([5, 3, 4]);
        Assert.Equal("ٱلْحَمْدُ <span style=\"color:#A08957\">۞</span> لِلَّهِ 2", one.Copy);
        Assert.Equal((1, 1, "الفاتحة", 2, 2, null), (one.MinSuraNum, one.MaxSuraNum, one.MinSuraName, one.MinSuraMinAyanum, one.MinSuraMaxAyanum, one.MaxSuraName));

        SettingsHelper.Settings!.SajdaColor = "#B22222";
        // These words span two suras: word 2 ends aya 1 of sura 1, word 6 ends aya 1 of sura 2,
        // and word 8 ends aya 2 inside the sajda span.
        var two = Home.ParseCopiedQuran([2, 6, 7, 8]);
        Assert.Equal("ٱللَّهِ 1 الٓمٓ 1 ذَٰلِكَ <span style=\"color:#B22222\">سَجْدَةً</span> 2", two.Copy);
        Assert.Equal((1, 1, "الفاتحة", 2, 2, "البقرة"), (two.MinSuraNum, two.MinSuraMinAyanum, two.MinSuraName, two.MaxSuraNum, two.MaxSuraMaxAyanum, two.MaxSuraName));
    }

    [Fact]
    public void VerseRangeCopiesUnicodeOrPageFontSpans()
    {
        using var context = TestApp.Context();
        var modal = context.Render<SelectCopyRangeModal>(p => p.Add(c => c.SuraId, 1));
        Assert.Equal(7, modal.FindAll("select")[1].Children.Length);
        var fatiha = new NasherContext().Suras.Find(1)!;

        var unicode = modal.Instance.ParseCopiedRange(fatiha, 2, 4);
        Assert.Equal("ٱلْحَمْدُ لِلَّهِ رَبِّ ٱلْعَٰلَمِينَ 2 ٱلرَّحْمَٰنِ ٱلرَّحِيمِ 3 مَٰلِكِ يَوْمِ ٱلدِّينِ 4 ", unicode.Copy);
        Assert.Equal((1, "الفاتحة", 2, 4), (unicode.MinSuraNum, unicode.MinSuraName, unicode.MinSuraMinAyanum, unicode.MinSuraMaxAyanum));

        SettingsHelper.Settings!.CopyType = "fontface";
        SettingsHelper.SaveSettings();
        // In fontface mode the result is character entities inside a span whose second class names
        // the page, here page 1.
        var fontface = modal.Instance.ParseCopiedRange(fatiha, 2, 3);
        Assert.Equal("<span class=\"quran_font quran_font_1\">&#64342; &#64343; &#64344; &#64345; &#64346; &#64347; &#64348; &#64349; </span>", fontface.Copy);

        modal.Find(".btn-primary").Click();
        Assert.Equal("#SelectCopyRange", context.JSInterop.VerifyInvoke("hideBootStrapModal").Arguments.Single());
        Assert.StartsWith("<span class=\"quran_font quran_font_1\">&#64337;", Assert.IsType<Al_Bratanor_Nashr.ViewModels.QuranCopyViewModel>(context.JSInterop.VerifyInvoke("SelectCopyRange").Arguments.Single()).Copy);
    }

    [Fact]
    public void ThomnCopyCrossesSurasWithBesmMarkerAndIsLabelled()
    {
        using var context = TestApp.Context();
        var modal = context.Render<SelectThomnCopyRangeModal>(p => p.Add(c => c.CurrentPage, "612"));

        Assert.Equal("480", modal.Find("select").GetAttribute("value"));
        Assert.Equal("الجزء الثاني الحزب الأول الربع الثاني الثمن الرابع", modal.FindAll("option")[19].TextContent);
        Assert.Equal("الجزء الثلاثون الحزب الثاني الربع الرابع الثمن الثامن", modal.FindAll("option")[479].TextContent);

        var thomn = modal.Instance.ParseCopiedRange(1);
        // Thomn 1 runs from the end of sura 1 into sura 2, with a besm marker span placed before
        // sura 2's first word.
        Assert.Contains("ٱلضَّآلِّينَ 7 <span class=\"besm\"></span>الٓمٓ 1 ", thomn.Copy);
        Assert.StartsWith("بِسْمِ ٱللَّهِ", thomn.Copy);
        Assert.Equal((1, 1, 7, 2, 5, "البقرة"), (thomn.MinSuraNum, thomn.MinSuraMinAyanum, thomn.MinSuraMaxAyanum, thomn.MaxSuraNum, thomn.MaxSuraMaxAyanum, thomn.MaxSuraName));
        Assert.Equal(2, modal.Instance.ParseCopiedRange(480).Copy.Split("<span class=\"besm\"></span>").Length - 1);
    }
}
