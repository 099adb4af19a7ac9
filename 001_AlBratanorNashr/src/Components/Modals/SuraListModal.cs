/*
 * Shows every sura from the database as a table row in a dialog with id SuraList, ordered by sura
 * number. Each row gives the number, the name and the start page. The list is read once when the
 * component initialises and is reused on every render. Clicking a row passes that sura's start
 * page, as a string, to GoToPageAction and then asks JavaScript to hide the dialog, the same
 * contract the go-to-page dialog uses.
 */
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Data.Models;
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace Al_Bratanor_Nashr.Components.Modals;

/// <summary>
/// The suras with their start pages; choosing one loads its page and closes the dialog.
/// </summary>
public class SuraListModal : ComponentBase
{
    [Parameter] public Action<string> GoToPageAction { get; set; }
    [Inject] private NasherContext NasherContext { get; set; }
    [Inject] private IJSRuntime JS { get; set; }
    [Inject] private IStringLocalizer<NasherResources> Locale { get; set; }
    List<Sura> Suras { get; set; }

    protected override void OnInitialized()
    {
        // The list is read only once, so changes to sura rows made later, while the component
        // lives, are not shown. With the full data, the reader test expects 114 rows.
        Suras = NasherContext.Suras.OrderBy(c => c.Id).ToList();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseModelComponent>(0);
        builder.AddComponentParameter(1, "Title", (string)Locale["SuraList"]);
        builder.AddComponentParameter(2, "Id", "SuraList");
        builder.AddComponentParameter(3, "NoPadding", true);
        builder.AddComponentParameter(4, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(5, "table");
            body.AddAttribute(6, "class", "table table-hover suralist");
            body.OpenElement(7, "tbody");
            foreach (var sura in Suras)
            {
                body.OpenElement(8, "tr");
                // The lambda captures this iteration's sura, so each row jumps to its own start
                // page.
                body.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoToPage(sura.PageNum)));
                body.OpenElement(10, "td");
                body.AddContent(11, sura.Id);
                body.CloseElement();
                body.OpenElement(12, "td");
                body.AddContent(13, sura.Name);
                body.CloseElement();
                body.OpenElement(14, "td");
                body.AddContent(15, (string)Locale["PageNumber"]);
                body.AddContent(16, ": ");
                body.AddContent(17, sura.PageNum);
                body.CloseElement();
                body.CloseElement();
            }
            body.CloseElement();
            body.CloseElement();
        }));
        builder.CloseComponent();
    }

    async Task GoToPage(int pageNumber)
    {
        // The page is converted to text because GoToPageAction takes the same string a user would
        // type into the go-to-page field.
        GoToPageAction?.Invoke(pageNumber.ToString());
        await JS.InvokeVoidAsync("hideBootStrapModal", "#SuraList");
    }
}
