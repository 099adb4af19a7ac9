/*
 * Rebuilds the HTML and search text of existing Quran page rows and creates one Aya row per verse
 * by walking every word in WordID order. Seed streams words through StringBuilders: the page
 * builders collect markup and plain words for the page being filled, and the aya builders collect
 * a verse's three texts. The loop closes a page whenever a word's page number rises and closes a
 * verse at each aya-end word. The fields hold the running position (page, line, juz, hezb, rob,
 * thomn, sura name) that Seed, SavePage and ResetQuranPage share, and they are not reset when Seed
 * starts, so they carry over between calls. Page updates and new ayas are written in a single
 * SaveChanges at the end.
 */
using Al_Bratanor_Nashr.Data.Models;
using Al_Bratanor_Nashr.Helpers.Classes;
using Microsoft.EntityFrameworkCore;
using System.Text;

namespace Al_Bratanor_Nashr.Data.Seeder;

internal class FixQuranPageSeeder
{
    private readonly NasherContext _context;
    /// <summary>
    /// Sura numbers whose title uses a glyph code other than the fallback used for unlisted suras;
    /// the values are decimal code points written out as HTML character references.
    /// </summary>
    readonly Dictionary<int, string> SuraUnicodes = new()
    {
        {87,"64548"},
        {94,"64548"},
        {95,"64547"},
        {98,"64548"},
        {100,"64548"},
        {102,"64548"},
        {104,"64548"},
        {105,"64547"},
        {107,"64548"},
        {108,"64547"},
        {110,"64548"},
        {111,"64547"},
        {113,"64548"},
        {114,"64547"}
    };
    /// <summary>
    /// Running position in the word stream. The division counters start at 1 in the constructor
    /// while page and line start at 0, so the first word with a page number opens a page and the
    /// first line gets no leading break.
    /// </summary>
    int currentPageNum;
    int currentLineNum;
    int currentJuzNum;
    int currentHezbNum;
    int currentRobNum;
    int currentThomnNum;
    string CurrentSuraUnicode;
    QuranPage? currentPage;
    Aya? currentAya;

    public FixQuranPageSeeder(NasherContext nasherContext)
    {
        this._context = nasherContext;
        currentJuzNum = 1;
        currentHezbNum = 1;
        currentRobNum = 1;
        currentThomnNum = 1;
        CurrentSuraUnicode = "";
    }

    /// <summary>
    /// Turns the per-division counters into running numbers across the whole text: two hezbs per
    /// juz, four robs per hezb and two thomns per rob. For example, juz 3 with hezb 2 gives
    /// (3-1)*2+2 = 6; with rob 3 that becomes (6-1)*4+3 = 23; with thomn 2 it becomes (23-1)*2+2 =
    /// 46.
    /// </summary>
    private int calculatedHezbNum => ((currentJuzNum - 1) * 2) + currentHezbNum;
    private int calculatedRobNum => ((calculatedHezbNum - 1) * 4) + currentRobNum;
    private int calculatedThomnNum => ((calculatedRobNum - 1) * 2) + currentThomnNum;


    public void Seed()
    {
        try
        {
            // Words and suras are loaded read-only. The WordID order matters because every builder
            // and counter assumes the words arrive in reading order.
            var words = _context.Words
                .AsNoTracking()
                .OrderBy(c => c.WordID)
            .ToList();

            var suras = _context.Suras
                .AsNoTracking()
                .OrderBy(c => c.Id)
                .ToList();

            var pageBuilder = new StringBuilder();
            var pageSearchBuilder = new StringBuilder();
            var ayaBuilder = new StringBuilder();
            var ayaSearchBuilder = new StringBuilder();
            var ayaOthmaniBuilder = new StringBuilder();

            foreach (var word in words)
            {
                // A page ends when a word carries a higher page number, and words with a null page
                // number stay on the current page. SavePage runs before the counters are updated,
                // so the finished page gets the numbers as they stood at its last word.
                if (word.PageNum != null && word.PageNum > currentPageNum)
                {
                    // An aya that goes on from the previous page is closed there and opened again
                    // on this one.
                    var ayaGoesOn = currentAya != null && !word.AyaStart;
                    if (ayaGoesOn)
                        pageBuilder.Append("</a>");
                    SavePage(pageBuilder, pageSearchBuilder);

                    currentPageNum = word.PageNum.Value;
                    // When no page row has this id, currentPage is null and SavePage stores
                    // nothing for this page, but the page's ayas are still added.
                    currentPage = ResetQuranPage(_context.QuranPages.FirstOrDefault(c => c.Id == currentPageNum));
                    if (currentPage != null)
                    {
                        // SavePage replaces these raw values with the calculated numbers when it
                        // stores the page.
                        currentPage.HezbNumber = word.HezbNum;
                        currentPage.RobNumber = word.RobNum;
                    }
                    pageBuilder = new StringBuilder();
                    pageSearchBuilder = new StringBuilder();
                    if (ayaGoesOn)
                        pageBuilder.Append($"<a id=\"a{currentAya!.SuraId}_{currentAya.AyaNumber}\">");
                }
                // A zero in any division column means the word carries no new value, so the
                // previous counter is kept.
                if (word.JuzNum > 0 && word.JuzNum != currentJuzNum)
                {
                    currentJuzNum = word.JuzNum;
                }
                if (word.HezbNum > 0 && word.HezbNum != currentHezbNum)
                {
                    currentHezbNum = word.HezbNum;
                }
                if (word.RobNum > 0 && word.RobNum != currentRobNum)
                {
                    currentRobNum = word.RobNum;
                }
                if (word.ThomnNum > 0 && word.ThomnNum != currentThomnNum)
                {
                    currentThomnNum = word.ThomnNum;
                }

                if (word.AyaStart)
                {
                    // A sura start writes the title block and, for every sura except 1 and 9, the
                    // besm block, both before the aya anchor. The sura name is looked up here and
                    // reused for each following aya until the next sura start.
                    if (word.SuraStart)
                    {
                        if (word.SuraNum != null)
                        {
                            CurrentSuraUnicode = suras.FirstOrDefault(c => c.Id == word.SuraNum)?.UnicodeName ?? "";
                        }
                        string SuraNumUnicode = word.SuraNum == 95 || word.SuraNum == 97 ? "64542" : "64543";
                        SuraUnicodes.TryGetValue(word.SuraNum ?? 0, out string? imageUnicode);
                        imageUnicode = string.IsNullOrEmpty(imageUnicode) ? "64549" : imageUnicode;
                        pageBuilder.Append($"<div class=\"suratitle\">&#{imageUnicode};</div>");

                        if (word.SuraNum != 1 && word.SuraNum != 9)
                        {
                            pageBuilder.Append($"<div class=\"besm\">&#{SuraNumUnicode};&#64544;&#64545;&#64546;</div>");
                        }
                    }

                    // The line is synced before the anchor so the break lands outside it. On a
                    // sura start no break is written because the title divs already begin a new
                    // block, and the later line check then sees no change for this word.
                    if (word.LineNum != currentLineNum)
                    {
                        if (currentLineNum > 0 && !word.SuraStart)
                        {
                            pageBuilder.Append("<br>");
                        }
                        currentLineNum = word.LineNum;
                    }

                    // Each aya gets fresh builders, so the text saved at the aya end holds only
                    // that aya's words.
                    ayaBuilder = new StringBuilder();
                    ayaSearchBuilder = new StringBuilder();
                    ayaOthmaniBuilder = new StringBuilder();

                    currentAya = new Aya()
                    {
                        SuraName = CurrentSuraUnicode,
                        PageNumber = word.PageNum ?? currentPageNum,
                        AyaNumber = word.AyaNum_MD1,
                        JuzNumber = currentJuzNum,
                        HezbNumber = calculatedHezbNum,
                        RobNumber = calculatedRobNum,
                        ThomnNumber = calculatedThomnNum,
                        SuraId = word.SuraNum ?? 0,
                        SearchText = "",
                        Text = "",
                        OthmaniText = "",
                    };
                    // The anchor opened here is closed at the aya-end word, or at the page change
                    // when the aya goes on, so it wraps every word and marker of the aya on this page.
                    pageBuilder.Append($"<a id=\"a{word.SuraNum}_{currentAya.AyaNumber}\">");
                }

                // Catches line changes inside an aya. A line counter of 0 after a page change
                // means the first line of a page gets no break.
                if (word.LineNum != currentLineNum)
                {
                    if (currentLineNum > 0)
                    {
                        pageBuilder.Append("<br>");
                    }
                    currentLineNum = word.LineNum;
                }

                // Star words, and sajda words that also carry an image, get a class. The attribute
                // string keeps a trailing space so that "id" follows it correctly inside the span.
                var Classname = "";
                if (word.WordNoDic == "*")
                {
                    Classname = "star";
                }
                else if (word.WordNoDic == "سجدة" && word.ImageNum > 0)
                {
                    Classname = "sajda";
                }

                if (!string.IsNullOrEmpty(Classname))
                {
                    Classname = $"class=\"{Classname}\" ";
                }
                pageBuilder.Append($"<span {Classname}id=\"w{word.Id}\">&#{word.ArabicUnicode};</span>");
                // Both search texts get the plain word plus a space for every word, including star
                // and sajda words.
                ayaSearchBuilder.Append($"{word.WordNoDic} ");
                pageSearchBuilder.Append($"{word.WordNoDic} ");

                if (Classname == "")
                {
                    ayaBuilder.Append($"&#{word.ArabicUnicode}; ");
                    ayaOthmaniBuilder.Append($"{word.WordOthmani} ");
                }
                else
                {
                    ayaBuilder.Append($"<span {Classname}>&#{word.ArabicUnicode};</span> ");
                    ayaOthmaniBuilder.Append($"<span {Classname}>{word.WordOthmani}</span> ");
                }


                // The image div follows the word's span, inside the aya anchor.
                if (word.ImageNum > 0)
                {
                    pageBuilder.Append($"<div class=\"thomnImage\"><img src=\"/css/images/thomnimage_{word.ImageNum}.svg\"/></div>");
                }

                // The aya-end mark goes into the page and aya markup as a character reference,
                // while the search and Othmani texts get the plain aya number. The anchor is
                // closed before the aya is queued.
                if (word.AyaEnd)
                {
                    int AyaUnicode = AyaNumHelper.GetAyaCode(word);
                    pageBuilder.Append($"&#{AyaUnicode};");
                    ayaBuilder.Append($"&#{AyaUnicode};");
                    ayaSearchBuilder.Append($"{word.AyaNum_MD1}");
                    ayaOthmaniBuilder.Append($"{word.AyaNum_MD1}");
                    pageBuilder.Append("</a>");

                    SaveAya(ayaBuilder, ayaSearchBuilder, ayaOthmaniBuilder);
                }
            }
            // The last page is never followed by a higher page number, so it is stored here; all
            // ayas and pages are then written by this one SaveChanges.
            SavePage(pageBuilder, pageSearchBuilder);
            _context.SaveChanges();
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Attaches the collected texts to the aya created at the aya start and queues it for insert.
    /// currentAya is not cleared here; the page-change check relies on the next word's AyaStart
    /// flag instead.
    /// </summary>
    private void SaveAya(StringBuilder AyaBuilder, StringBuilder AyaSearchBuilder, StringBuilder AyaOthmaniBuilder)
    {
        if (currentAya != null)
        {
            currentAya.Text = AyaBuilder.ToString();
            currentAya.SearchText = AyaSearchBuilder.ToString();
            currentAya.OthmaniText = AyaOthmaniBuilder.ToString();
            _context.Ayas.Add(currentAya);
        }
    }

    /// <summary>
    /// Resets the line so the next page starts without a break, then writes the page's texts and
    /// calculated division numbers. When no page row was loaded, nothing is stored.
    /// </summary>
    private void SavePage(StringBuilder PageBuilder, StringBuilder PageSearchBuilder)
    {
        currentLineNum = 0;
        if (currentPage != null)
        {
            currentPage.Text = PageBuilder.ToString();
            currentPage.SearchText = PageSearchBuilder.ToString();
            currentPage.HezbNumber = calculatedHezbNum;
            currentPage.RobNumber = calculatedRobNum;
            currentPage.ThomnNumber = calculatedThomnNum;
            _context.Update(currentPage);
        }
    }

    /// <summary>
    /// Safely resets quranPage values before seeding.
    /// </summary>
    private QuranPage? ResetQuranPage(QuranPage? quranPage)
    {
        if (quranPage != null)
        {
            quranPage.SearchText = "";
            quranPage.Text = "";
        }

        currentLineNum = 0;

        return quranPage;
    }
}
