namespace Al_Bratanor_Nashr.ViewModels;

/// <summary>
/// Copied text with the sura and aya range it comes from; the Max fields are set when the text runs
/// into a second sura.
/// </summary>
public class QuranCopyViewModel
{
    public int? MinSuraNum { get; set; }
    public int? MaxSuraNum { get; set; }
    public string? MinSuraName { get; set; }
    public string? MaxSuraName { get; set; }
    public int? MinSuraMinAyanum { get; set; }
    public int? MinSuraMaxAyanum { get; set; }
    public int? MaxSuraMaxAyanum { get; set; }
    public string Copy { get; set; } = "";
}
