namespace Al_Bratanor_Nashr.ViewModels;

/// <summary>
/// An element's bounding rectangle as the browser reports it.
/// </summary>
public class NasherRectangle
{
    public double X { get; set; }
    public double Y { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
}
