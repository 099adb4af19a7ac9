/*
 * Renders the Bootstrap modal markup that every dialog in the app shares: a header with Title and
 * a dismiss button, a body holding the Body fragment, and an optional footer. The other dialogs
 * render this component and supply only parameters. Showing and hiding happen through Bootstrap
 * data attributes or JavaScript calls that target the element's id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Al_Bratanor_Nashr.Components.Modals;

/// <summary>
/// A Bootstrap 5 modal whose element id is Id, so "#" + Id shows and hides it.
/// </summary>
public class BaseModelComponent : ComponentBase
{
    [Parameter] public string Title { get; set; }
    /// <summary>
    /// Id must be unique on the page, because data-bs-target and the hideBootStrapModal calls find
    /// the dialog by "#" + Id.
    /// </summary>
    [Parameter] public string Id { get; set; }
    /// <summary>
    /// When true, the body loses its padding; the sura list uses this for its table.
    /// </summary>
    [Parameter] public bool NoPadding { get; set; }
    [Parameter] public RenderFragment Body { get; set; }
    [Parameter] public RenderFragment Footer { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "modal fade");
        builder.AddAttribute(2, "id", Id);
        builder.AddAttribute(3, "tabindex", "-1");
        builder.AddAttribute(4, "aria-hidden", "true");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "modal-dialog modal-dialog-centered modal-dialog-scrollable");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "modal-content");

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "modal-header");
        builder.OpenElement(11, "h5");
        builder.AddAttribute(12, "class", "modal-title");
        builder.AddContent(13, Title);
        builder.CloseElement();
        builder.AddMarkupContent(14, "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"modal\" aria-label=\"Close\"></button>");
        builder.CloseElement();

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", NoPadding ? "modal-body p-0" : "modal-body");
        builder.AddContent(17, Body);
        builder.CloseElement();

        // Without a Footer no footer div is emitted at all, so About and the context menu get no
        // empty footer bar.
        if (Footer != null)
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "modal-footer");
            builder.AddContent(20, Footer);
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
