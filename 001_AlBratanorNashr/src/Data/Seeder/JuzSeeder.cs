/*
 * Replaces the whole Juz table with a fixed list of thirty rows, each holding its number, name,
 * starting page and a glyph name. Seed deletes the old rows and inserts the new ones inside one
 * database transaction, so either the old set or the complete new set remains.
 */
using Al_Bratanor_Nashr.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Al_Bratanor_Nashr.Data.Seeder;

internal class JuzSeeder
{
    NasherContext _context;
    public JuzSeeder(NasherContext nasherContext)
    {
        _context = nasherContext;
    }

    public void Seed()
    {
        // Ids are set explicitly and run from 1 to 30 with rising start pages. PageNum is the page
        // where that juz begins. Running Seed again gives the same rows because the table is
        // emptied first.
        var juzes = new List<Juz>()
        {
            new Juz(){ Id=1, Name="الجزء 1",PageNum=1 , UnicodeName="ﰹ"},
            new Juz(){ Id=2, Name="الجزء 2", PageNum=22, UnicodeName="ﰺ"},
            new Juz(){ Id=3, Name="الجزء 3" , PageNum=42, UnicodeName="ﰻ"},
            new Juz(){ Id=4, Name="الجزء 4" , PageNum=62, UnicodeName="ﰼ"},
            new Juz(){ Id=5, Name="الجزء 5" , PageNum=82, UnicodeName="ﰽ"},
            new Juz(){ Id=6, Name="الجزء 6" , PageNum=102, UnicodeName="ﰾ"},
            new Juz(){ Id=7, Name="الجزء 7" , PageNum=122, UnicodeName="ﰿ"},
            new Juz(){ Id=8, Name="الجزء 8" , PageNum=142, UnicodeName="ﱀ"},
            new Juz(){ Id=9, Name="الجزء 9" , PageNum=162, UnicodeName="ﱁ"},
            new Juz(){ Id=10, Name="الجزء 10" , PageNum=182, UnicodeName="ﱂ"},
            new Juz(){ Id=11, Name="الجزء 11" , PageNum=201, UnicodeName="ﱃ"},
            new Juz(){ Id=12, Name="الجزء 12" , PageNum=222, UnicodeName="ﱄ"},
            new Juz(){ Id=13, Name="الجزء 13" , PageNum=242, UnicodeName="ﱅ"},
            new Juz(){ Id=14, Name="الجزء 14" , PageNum=262, UnicodeName="ﱆ"},
            new Juz(){ Id=15, Name="الجزء 15" , PageNum=282, UnicodeName="ﱇ"},
            new Juz(){ Id=16, Name="الجزء 16" , PageNum=302, UnicodeName="ﱈ"},
            new Juz(){ Id=17, Name="الجزء 17" , PageNum=322, UnicodeName="ﱉ"},
            new Juz(){ Id=18, Name="الجزء 18" , PageNum=342, UnicodeName="ﱊ"},
            new Juz(){ Id=19, Name="الجزء 19", PageNum=362 , UnicodeName="ﱋ"},
            new Juz(){ Id=20, Name="الجزء 20", PageNum=383, UnicodeName="ﱌ"},
            new Juz(){ Id=21, Name="الجزء 21" , PageNum=403, UnicodeName="ﱍ"},
            new Juz(){ Id=22, Name="الجزء 22" , PageNum=423, UnicodeName="ﱎ"},
            new Juz(){ Id=23, Name="الجزء 23" , PageNum=443, UnicodeName="ﱏ"},
            new Juz(){ Id=24, Name="الجزء 24" , PageNum=463, UnicodeName="ﱐ"},
            new Juz(){ Id=25, Name="الجزء 25" , PageNum=483, UnicodeName="ﱑ"},
            new Juz(){ Id=26, Name="الجزء 26" , PageNum=504, UnicodeName="ﱒ"},
            new Juz(){ Id=27, Name="الجزء 27" , PageNum=524, UnicodeName="ﱓ"},
            new Juz(){ Id=28, Name="الجزء 28" , PageNum=546, UnicodeName="ﱔ"},
            new Juz(){ Id=29, Name="الجزء 29" , PageNum=566, UnicodeName="ﱕ"},
            new Juz(){ Id=30, Name="الجزء 30" , PageNum=588, UnicodeName="ﱖ"},
        };
        // The using declaration disposes the transaction when Seed returns, and a transaction
        // disposed without Commit is rolled back.
        using var transaction = _context.Database.BeginTransaction();
        try
        {
            // ExecuteDelete runs directly against the database, before the SaveChanges below, but
            // in the same transaction, so the rows come back if the insert does not complete.
            _context.Juzes.ExecuteDelete();
            // AddRange only tracks the new rows. SaveChanges sends the inserts inside the open
            // transaction, and Commit makes the delete and the insert permanent together.
            _context.Juzes.AddRange(juzes);
            _context.SaveChanges();
            transaction.Commit();
        }
        catch (Exception)
        {
            // Rollback also undoes the delete, and throw passes the original exception to the
            // caller with its stack trace.
            transaction.Rollback();
            throw;
        }
    }
}
