using Al_Bratanor_Nashr.ViewModels;

namespace Al_Bratanor_Nashr.Data.Constants;

/// <summary>
/// The options the settings dialog offers. Each text is a resource key built from the option.
/// </summary>
public static class ViewConstants
{
    public static readonly List<string> Languages = ["ar", "en"];
    public static readonly List<string> CopyTypes = ["unicode", "fontface"];
    public static readonly List<string> FontTypes = ["normal", "bold"];
    public static readonly List<string> AttributionTypes = ["none", "short", "full"];

    /// <summary>
    /// The value holds the opening and the closing bracket.
    /// </summary>
    public static readonly List<SelectListItem> Brackets =
    [
        new() { Value = "﴿﴾", Display = "﴿ ﴾" },
        new() { Value = "()", Display = "( )" },
        new() { Value = "{}", Display = "{ }" },
        new() { Value = "[]", Display = "[ ]" },
        new() { Value = "«»", Display = "« »" },
    ];

    public static readonly List<SelectListItem> FontColors =
    [
        new() { Value = "#000000", Display = "#000000" },
        new() { Value = "#A08957", Display = "#A08957" },
        new() { Value = "#8D733A", Display = "#8D733A" },
        new() { Value = "#B22222", Display = "#B22222" },
        new() { Value = "#1E7B34", Display = "#1E7B34" },
        new() { Value = "#1F4E99", Display = "#1F4E99" },
        new() { Value = "#6B6B6B", Display = "#6B6B6B" },
    ];
}
