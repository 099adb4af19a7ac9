using Al_Bratanor_Nashr.Data.Models;
using Al_Bratanor_Nashr.Helpers.Classes;
using Microsoft.EntityFrameworkCore;

namespace Al_Bratanor_Nashr.Data;

/// <summary>
/// The app's SQLite database; its file is the one DatabaseHelper puts in place.
/// </summary>
public class NasherContext : DbContext
{
    public DbSet<Word> Words { get; set; }
    public DbSet<Sura> Suras { get; set; }
    public DbSet<Juz> Juzes { get; set; }
    public DbSet<QuranPage> QuranPages { get; set; }
    public DbSet<Aya> Ayas { get; set; }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        optionsBuilder.UseSqlite($"Data Source={DatabaseHelper.DatabasePath}");
    }
}
