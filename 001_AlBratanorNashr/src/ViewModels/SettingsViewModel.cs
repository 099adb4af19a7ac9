namespace Al_Bratanor_Nashr.ViewModels;

/// <summary>
/// The saved settings; the page script reads them through Home.LoadSettings.
/// </summary>
public class SettingsViewModel
{
    public string Language { get; set; } = "ar";
    public string CopyType { get; set; } = "unicode";
    public int? FontSize { get; set; } = 16;
    public string FontType { get; set; } = "normal";
    public string FontColor { get; set; } = "#000000";
    public string StarColor { get; set; } = "#A08957";
    public string SajdaColor { get; set; } = "#A08957";
    public bool? HasBrackets { get; set; } = true;
    public string Brackets { get; set; } = "﴿﴾";
    public string BracketsColor { get; set; } = "#A08957";
    public string AttributionType { get; set; } = "short";
    public string AttributionFont { get; set; } = "";
    public int? AttributionFontSize { get; set; } = 12;
    public string AttributionColor { get; set; } = "#000000";
    public bool HasBasmala { get; set; }
    public bool HasIsteaza { get; set; }
    public bool HasQal { get; set; }

    /// <summary>
    /// Added to the app's font family names: the bold fonts carry "_bold".
    /// </summary>
    public string FontSuffix => FontType == "bold" ? "_bold" : "";
}
