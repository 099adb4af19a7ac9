/*
 * Exercises DatabaseHelper's first-start seeding on tiny hand-written files: a words CSV and a
 * two-page JSON. SeedOwnData writes them into a fresh data folder and switches the working
 * directory there while CopyDatabaseAsync runs, so the seeders read the test's files. The tests
 * then check the built words, pages and ayas, a failing start, a failing reseed, and a second
 * start that keeps the existing database.
 */
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Data.Seeder;
using Al_Bratanor_Nashr.Helpers.Classes;

namespace AlBratanorNashr.Tests;

public class DatabaseTests
{
    // Two pages: sura 1 with a star word and a line break inside aya 2, a row of 14 fields that
    // LoadData skips, then sura 2 on page 2 starting rob 2, thomn 2, with a sajda word.
    const string Words =
        "1,1,1,1,1,2,بِسْمِ,بسم,,64337,1,1,1,1,\r\n" +
        "2,1,1,1,2,2,ٱللَّهِ,الله,,64338,,,,,\r\n" +
        "3,1,1,2,1,3,ٱلْحَمْدُ,الحمد,,64340,,,,,\r\n" +
        "9,1,1,2,2,3,ٱلْحَمْدُ,الحمد,,64340,,,,\r\n" +
        "4,1,1,2,2,3,۞,*,,64341,,,,,\r\n" +
        "5,1,1,2,3,4,لِلَّهِ,لله,,64342,,,,,\r\n" +
        "6,2,2,1,1,3,الٓمٓ,الم,,64337,,,2,2,1\r\n" +
        "7,2,2,2,1,4,ذَٰلِكَ,ذلك,,64339,,,,,\r\n" +
        "8,2,2,2,2,4,سَجْدَةً,سجدة,,64340,,,,,3\r\n";

    const string Pages =
        "[{\"Id\":1,\"JuzNumber\":1,\"JuzUnicode\":\"j1\",\"SuraId\":1,\"SuraUnicode\":\"s1\",\"Text\":\"\",\"SearchText\":\"\"}," +
        "{\"Id\":2,\"JuzNumber\":1,\"JuzUnicode\":\"j1\",\"SuraId\":2,\"SuraUnicode\":\"s2\",\"Text\":\"\",\"SearchText\":\"\"}]";

    /// <summary>
    /// Runs DatabaseHelper on the test's own data files in a temporary working directory.
    /// </summary>
    internal static NasherContext SeedOwnData(string? words = Words)
    {
        var folder = TestApp.UseNewDataFolder();
        // Passing null leaves the words file out, which the failure test relies on.
        if (words != null)
            File.WriteAllText(Path.Combine(folder, "Words.csv"), words);
        File.WriteAllText(Path.Combine(folder, "QuranPages.json"), Pages);
        StartIn(folder);
        return new NasherContext();
    }

    static void StartIn(string folder)
    {
        var directory = Environment.CurrentDirectory;
        Environment.CurrentDirectory = folder;
        try
        {
            // Wait blocks, so the changed working directory stays in force for the whole seeding.
            // Any failure arrives wrapped in an AggregateException after the finally block has
            // restored the directory.
            DatabaseHelper.CopyDatabaseAsync().Wait();
        }
        finally
        {
            Environment.CurrentDirectory = directory;
        }
    }

    [Fact]
    public void SeedersBuildWordsPagesAndAyas()
    {
        using var context = SeedOwnData();

        var words = context.Words.OrderBy(c => c.WordID).ToList();
        Assert.Equal([1, 2, 3, 4, 5, 6, 7, 8], words.Select(c => c.WordID));
        // These flags are listed per word in id order. Word 3 starts aya 2 of sura 1 and word 5
        // ends it, while word 6 both starts and ends aya 1 of sura 2.
        Assert.Equal([true, false, true, false, false, true, true, false], words.Select(c => c.AyaStart));
        Assert.Equal([false, true, false, false, true, true, false, true], words.Select(c => c.AyaEnd));
        Assert.Equal([1, 6], words.Where(c => c.SuraStart).Select(c => c.WordID));
        Assert.Equal("ٱللَّهِ", words[1].WordOthmani);

        var page1 = context.QuranPages.Find(1)!;
        // Each aya is an anchor named a<sura>_<aya>, and each word is a span with id w<id>. One
        // further entity follows the last word before the anchor closes.
        Assert.StartsWith("<div class=\"suratitle\">&#64549;</div><a id=\"a1_1\"><span id=\"w1\">&#64337;</span><span id=\"w2\">&#64338;</span>&#64339;</a>", page1.Text);
        Assert.DoesNotContain("besm", page1.Text);
        // The star word gets class star, and the line break inside aya 2 becomes a <br> before the
        // next word.
        Assert.Contains("<span class=\"star\" id=\"w4\">&#64341;</span><br><span id=\"w5\">&#64342;</span>&#64343;</a>", page1.Text);
        var page2 = context.QuranPages.Find(2)!;
        Assert.StartsWith("<div class=\"suratitle\">&#64549;</div><div class=\"besm\">&#64543;&#64544;&#64545;&#64546;</div><a id=\"a2_1\">", page2.Text);
        // Word 8, whose row ends in 3, gets the sajda class and is followed by the image
        // thomnimage_3.
        Assert.Contains("<span class=\"sajda\" id=\"w8\">&#64340;</span><div class=\"thomnImage\"><img src=\"/css/images/thomnimage_3.svg\"/></div>&#64341;</a>", page2.Text);
        Assert.Equal((1, 4), (page1.ThomnNumber, page2.ThomnNumber));
        Assert.Equal(("بسم الله الحمد * لله ", "الم ذلك سجدة "), (page1.SearchText, page2.SearchText));

        var ayas = context.Ayas.OrderBy(c => c.Id).ToList();
        Assert.Equal(["1:1", "1:2", "2:1", "2:2"], ayas.Select(c => $"{c.SuraId}:{c.AyaNumber}"));
        Assert.Equal(("&#64337; &#64338; &#64339;", "بسم الله 1", "بِسْمِ ٱللَّهِ 1"), (ayas[0].Text, ayas[0].SearchText, ayas[0].OthmaniText));
        Assert.Equal("ٱلْحَمْدُ <span class=\"star\" >۞</span> لِلَّهِ 2", ayas[1].OthmaniText);
        Assert.Equal([1, 1, 4, 4], ayas.Select(c => c.ThomnNumber));
        Assert.Equal("[", ayas[0].SuraName);
    }

    [Fact]
    public void StartWithoutWordsFailsAndTheNextStartSeedsAnew()
    {
        // Without Words.csv the start throws and leaves no database file, so the next start seeds
        // from scratch.
        Assert.ThrowsAny<Exception>(() => SeedOwnData(words: null));
        Assert.False(File.Exists(DatabaseHelper.DatabasePath));

        // The words file in place, with bare LF line breaks.
        var folder = Environment.GetEnvironmentVariable("XDG_DATA_HOME")!;
        File.WriteAllText(Path.Combine(folder, "Words.csv"), Words.Replace("\r\n", "\n"));
        StartIn(folder);

        using var context = new NasherContext();
        Assert.Equal(8, context.Words.Count());
    }

    [Fact]
    public void ReseedingThatFailsKeepsTheRows()
    {
        using var context = SeedOwnData();
        // Rows this context already tracks clash with the seeder's new rows of the same keys.
        _ = context.Juzes.ToList();

        Assert.ThrowsAny<InvalidOperationException>(new JuzSeeder(context).Seed);

        using var again = new NasherContext();
        // A fresh context still counts all 30 juz rows, so the failed reseed neither deleted nor
        // replaced them.
        Assert.Equal(30, again.Juzes.Count());
    }

    [Fact]
    public async Task DatabaseIsCreatedOnceAndThenKept()
    {
        using (var context = SeedOwnData())
        {
            context.Suras.Find(1)!.Name = "changed";
            context.SaveChanges();
        }

        // The renamed sura survives this second call, which shows that the existing database is
        // neither recreated nor reseeded.
        await DatabaseHelper.CopyDatabaseAsync();

        using var again = new NasherContext();
        Assert.Equal("changed", again.Suras.Find(1)!.Name);
        Assert.Equal(8, again.Words.Count());
    }
}
