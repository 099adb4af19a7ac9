using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace Al_Bratanor_Nashr.Data.Seeder;

internal partial class QuranPageSeeder
{
    /// <summary>
    /// Context whose lifetime the caller owns.
    /// </summary>
    private NasherContext en;

    public QuranPageSeeder(NasherContext nasherContext)
    {
        this.en = nasherContext;
    }

    /// <summary>
    /// Replaces the page rows with those of QuranPages.json in the working directory; their text is
    /// filled later by FixQuranPageSeeder.
    /// </summary>
    public void Seed()
    {
        try
        {
            var pages = JsonConvert.DeserializeObject<List<Models.QuranPage>>(File.ReadAllText("QuranPages.json"))!;
            en.QuranPages.ExecuteDelete();
            en.QuranPages.AddRange(pages);
            en.SaveChanges();
        }
        catch (Exception)
        {}
    }
}
