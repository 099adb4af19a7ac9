using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Data.Seeder;

namespace Al_Bratanor_Nashr.Helpers.Classes;

public static class DatabaseHelper
{
    /// <summary>
    /// The database file in the user's local application data folder.
    /// </summary>
    public static string DatabasePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Al-Bratanor Nashr", "nasher.db");

    /// <summary>
    /// Puts the database in place. When none is there yet it is created and filled by the seeders,
    /// in the order their reads need; an existing database is kept as it is. A seeder that fails
    /// removes the new database again, so the next start seeds anew, and its error is thrown.
    /// </summary>
    public static async Task CopyDatabaseAsync()
    {
        if (File.Exists(DatabasePath))
            return;

        Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath)!);
        await using var context = new NasherContext();
        await context.Database.EnsureCreatedAsync();
        try
        {
            new WordSeeder(context).Seed();
            new SuraSeeder(context).Seed();
            new JuzSeeder(context).Seed();
            new QuranPageSeeder(context).Seed();
            new FixQuranPageSeeder(context).Seed();
        }
        catch (Exception)
        {
            await context.Database.EnsureDeletedAsync();
            throw;
        }
    }
}
