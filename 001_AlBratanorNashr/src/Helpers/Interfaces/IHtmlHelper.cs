/*
 * Declares a hit test of a click's coordinates against a NasherRectangle element.
 */
using Al_Bratanor_Nashr.ViewModels;

namespace Al_Bratanor_Nashr.Helpers.Interfaces;

internal interface IHtmlHelper
{
    bool IsClickInsideHtmlElement(NasherRectangle element, double clickX, double clickY);
}
