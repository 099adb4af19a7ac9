using System.Globalization;

namespace Al_Bratanor_Nashr.Helpers.Classes;

public static class PageNumberCalculator
{
    public static string CurrentPage { get; set; } = "1";

    /// <summary>
    /// Turns a typed or computed value into a page from 1 to 612: below the first page gives the
    /// first, past the last gives the last, and a value that is not a number keeps the current
    /// page.
    /// </summary>
    public static int CalculatePageNumber(string page)
    {
        if (!int.TryParse(page, CultureInfo.InvariantCulture, out var number) && !int.TryParse(CurrentPage, CultureInfo.InvariantCulture, out number))
            number = 1;
        return Math.Clamp(number, 1, 612);
    }
}
