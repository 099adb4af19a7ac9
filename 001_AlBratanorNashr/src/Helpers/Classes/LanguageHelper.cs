using System.Globalization;

namespace Al_Bratanor_Nashr.Helpers.Classes;

public static class LanguageHelper
{
    /// <summary>
    /// Sets the culture and UI culture of this thread and of every thread started later.
    /// </summary>
    public static void SetCurrentLanguage(string language)
    {
        var culture = CultureInfo.GetCultureInfo(language);
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = culture;
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = culture;
    }
}
