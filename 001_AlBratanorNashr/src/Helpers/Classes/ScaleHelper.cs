namespace Al_Bratanor_Nashr.Helpers.Classes;

public static class ScaleHelper
{
    /// <summary>
    /// The screen's size in device-independent units, as the platform reports it. Empty where
    /// the platform reports none.
    /// </summary>
    public static Size ScreenSize { get; set; } = MainDisplaySize();

    private static Size MainDisplaySize()
    {
        var display = DeviceDisplay.Current.MainDisplayInfo;
        var density = Math.Max(1, display.Density);
        return new Size(display.Width / density, display.Height / density);
    }

    /// <summary>
    /// The factor that makes the given height take four fifths of the screen's height; 1 when the
    /// screen's size is unknown.
    /// </summary>
    public static double CalculateScale(double height)
    {
        return ScreenSize.Height > 0 ? ScreenSize.Height * 0.8 / height : 1;
    }

    /// <summary>
    /// The position that centres a window of the given size on the screen, never off its top or
    /// left edge.
    /// </summary>
    public static Point GetScreenCenterOffset(double width, double height)
    {
        return new Point(Math.Max(0, (ScreenSize.Width - width) / 2), Math.Max(0, (ScreenSize.Height - height) / 2));
    }
}
