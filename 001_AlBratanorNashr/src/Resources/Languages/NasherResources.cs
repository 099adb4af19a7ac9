using System.Resources;

namespace Al_Bratanor_Nashr.Resources.Languages;

/// <summary>
/// The app's texts: NasherResources.resx in Arabic, NasherResources.en.resx in English. The
/// localizer reads the same resources; XAML reads the static members.
/// </summary>
public class NasherResources
{
    private static readonly ResourceManager ResourceManager = new(typeof(NasherResources).FullName!, typeof(NasherResources).Assembly);

    public static string ApplicationTitle => ResourceManager.GetString(nameof(ApplicationTitle))!;
}
