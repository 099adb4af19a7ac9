using Al_Bratanor_Nashr.Helpers.Interfaces;
using SixLabors.Fonts;

namespace Al_Bratanor_Nashr.Helpers.Classes;

internal class FontHelper : IFontHelper
{
    /// <summary>
    /// The font families the pages and the search results are drawn with.
    /// </summary>
    private static readonly string[] AppFonts = ["Bratanor_EM", "Bratanor_EM_bold", "LQF_JOZA_SURA_QN", "LQF_JOZA_SURA_QN_bold"];

    /// <summary>
    /// The user's own font folder, where fonts are installed without administrator rights.
    /// </summary>
    private static string UserFontsFolder => OperatingSystem.IsWindows()
        ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Microsoft", "Windows", "Fonts")
        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "fonts");

    public bool CheckAllFonts()
    {
        var installed = ListFonts();
        return AppFonts.All(installed.Contains);
    }

    /// <summary>
    /// Copies the font file shipped in the app's Fonts folder into the user's font folder.
    /// </summary>
    public async Task InstallFontAsync(string fontName)
    {
        Directory.CreateDirectory(UserFontsFolder);
        await using var source = File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Fonts", fontName + ".ttf"));
        await using var target = File.Create(Path.Combine(UserFontsFolder, fontName + ".ttf"));
        await source.CopyToAsync(target);
    }

    /// <summary>
    /// The families of the fonts installed on the system, sorted by name.
    /// </summary>
    public List<string> ListFonts()
    {
        return SystemFonts.Families.Select(c => c.Name).Distinct().Order().ToList();
    }
}
