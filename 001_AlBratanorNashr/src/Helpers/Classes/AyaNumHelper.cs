using Al_Bratanor_Nashr.Data.Models;

namespace Al_Bratanor_Nashr.Helpers.Classes;

public static class AyaNumHelper
{
    /// <summary>
    /// In the page font the aya-end marker is the glyph that follows the aya's last word.
    /// </summary>
    public static int GetAyaCode(Word word) => word.ArabicUnicode + 1;
}
