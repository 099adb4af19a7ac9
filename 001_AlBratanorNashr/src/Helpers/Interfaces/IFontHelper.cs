/*
 * Font contract: one all-fonts boolean check, installing a font asynchronously by name, and
 * listing font names.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Al_Bratanor_Nashr.Helpers.Interfaces;

internal interface IFontHelper
{
    bool CheckAllFonts();
    Task InstallFontAsync(string fontName);
    List<string> ListFonts();
}
