using Al_Bratanor_Nashr.ViewModels;
using Newtonsoft.Json;

namespace Al_Bratanor_Nashr.Helpers.Classes;

public static class SettingsHelper
{
    public static SettingsViewModel? Settings { get; set; }

    /// <summary>
    /// The settings file in the user's local application data folder.
    /// </summary>
    public static string SettingsPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Al-Bratanor Nashr", "settings.json");

    /// <summary>
    /// Reads the saved settings; without a file the defaults are used.
    /// </summary>
    public static void LoadSettings()
    {
        Settings = File.Exists(SettingsPath)
            ? JsonConvert.DeserializeObject<SettingsViewModel>(File.ReadAllText(SettingsPath))
            : new SettingsViewModel();
    }

    public static void SaveSettings()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath)!);
        File.WriteAllText(SettingsPath, JsonConvert.SerializeObject(Settings, Formatting.Indented));
    }
}
