using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace Al_Bratanor_Nashr.Data.Seeder;

internal class QuranPageSeeder
{
    /// <summary>
    /// Context whose lifetime the caller owns.
    /// </summary>
    private NasherContext _context;

    public QuranPageSeeder(NasherContext nasherContext)
    {
        this._context = nasherContext;
    }

    /// <summary>
    /// Replaces the page rows with those of QuranPages.json in the working directory; their text is
    /// filled later by FixQuranPageSeeder.
    /// </summary>
    public void Seed()
    {
        using var transaction = _context.Database.BeginTransaction();
        try
        {
            var pages = JsonConvert.DeserializeObject<List<Models.QuranPage>>(File.ReadAllText("QuranPages.json"))!;
            _context.QuranPages.ExecuteDelete();
            _context.QuranPages.AddRange(pages);
            _context.SaveChanges();
            transaction.Commit();
        }
        catch (Exception)
        {
            transaction.Rollback();
            throw;
        }
    }
}
