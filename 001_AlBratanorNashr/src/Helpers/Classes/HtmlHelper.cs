/*
 * Tests whether a point lies within a rectangle, edges included. With X 10 and Width 100, clicks
 * at x 10 and x 110 count, while x 9.5 does not.
 */
using Al_Bratanor_Nashr.Helpers.Interfaces;
using Al_Bratanor_Nashr.ViewModels;

namespace Al_Bratanor_Nashr.Helpers.Classes;

internal class HtmlHelper : IHtmlHelper
{
    public bool IsClickInsideHtmlElement(NasherRectangle element, double clickX, double clickY)
    {
        return clickX >= element.X && clickX <= element.X + element.Width
            && clickY >= element.Y && clickY <= element.Y + element.Height;
    }
}
