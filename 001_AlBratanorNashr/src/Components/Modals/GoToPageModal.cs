/*
 * Asks for a page number in a dialog with id GoToPage. The input edits a local copy, PageNumber,
 * which is reset from CurrentPage whenever parameters arrive. Both the form's submit and the Go
 * button call GoToPage, which hands the raw text to GoToPageAction and then asks JavaScript to
 * hide the dialog. No parsing or range checking happens here: the string reaches the callback
 * exactly as typed.
 */
using System.Linq.Expressions;
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace Al_Bratanor_Nashr.Components.Modals;

/// <summary>
/// A page number field; its button loads the page through GoToPageAction and closes the dialog.
/// </summary>
public class GoToPageModal : ComponentBase
{
    [Parameter] public string CurrentPage { get; set; }
    /// <summary>
    /// This may be null; GoToPage then only closes the dialog.
    /// </summary>
    [Parameter] public Action<string> GoToPageAction { get; set; }
    [Inject] private IJSRuntime JS { get; set; }
    [Inject] private IStringLocalizer<NasherResources> Locale { get; set; }
    string PageNumber { get; set; }

    protected override void OnParametersSet()
    {
        // Re-copying on every parameter set drops any unsubmitted edit when the parent re-renders,
        // so the field shows the current page again.
        PageNumber = CurrentPage;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseModelComponent>(0);
        builder.AddComponentParameter(1, "Title", (string)Locale["GoToPage"]);
        builder.AddComponentParameter(2, "Id", "GoToPage");
        builder.AddComponentParameter(3, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(4, "form");
            body.AddAttribute(5, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, GoToPage));
            // Without preventDefault, the browser would attempt a real form submission instead of
            // only running the handler.
            body.AddEventPreventDefaultAttribute(6, "onsubmit", true);
            body.OpenElement(7, "label");
            body.AddAttribute(8, "class", "form-label");
            body.AddContent(9, (string)Locale["PageNumber"]);
            body.CloseElement();
            body.OpenComponent<InputText>(10);
            body.AddComponentParameter(11, "id", "GoToPageNumber");
            body.AddComponentParameter(12, "autocomplete", "off");
            body.AddComponentParameter(13, "class", "form-control");
            body.AddComponentParameter(14, "Value", PageNumber);
            body.AddComponentParameter(15, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PageNumber = value));
            // InputText requires a ValueExpression naming the bound value and throws when rendered
            // without one.
            body.AddComponentParameter(16, "ValueExpression", (Expression<Func<string>>)(() => PageNumber));
            body.CloseComponent();
            body.CloseElement();
        }));
        builder.AddComponentParameter(17, "Footer", (RenderFragment)(footer =>
        {
            footer.OpenElement(18, "button");
            footer.AddAttribute(19, "type", "button");
            footer.AddAttribute(20, "class", "btn btn-primary");
            footer.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToPage));
            footer.AddContent(22, (string)Locale["Go"]);
            footer.CloseElement();
        }));
        builder.CloseComponent();
    }

    async Task GoToPage()
    {
        GoToPageAction?.Invoke(PageNumber);
        // This runs after the callback, so the page is requested before the dialog hides. The
        // selector must match the Id passed above.
        await JS.InvokeVoidAsync("hideBootStrapModal", "#GoToPage");
    }
}
