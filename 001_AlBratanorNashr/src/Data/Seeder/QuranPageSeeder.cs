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
        using var transaction = en.Database.BeginTransaction();
        try
        {
            var pages = JsonConvert.DeserializeObject<List<Models.QuranPage>>(File.ReadAllText("QuranPages.json"))!;
            en.QuranPages.ExecuteDelete();
            en.QuranPages.AddRange(pages);
            en.SaveChanges();
            transaction.Commit();
        }
        catch (Exception)
        {
            transaction.Rollback();
            throw;
        }
    }
}
