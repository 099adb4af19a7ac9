namespace Al_Bratanor_Nashr.ViewModels;

public class SelectListItem
{
    public required string Value { get; set; }
    /// <summary>
    /// Shown as markup.
    /// </summary>
    public required string Display { get; set; }
}
