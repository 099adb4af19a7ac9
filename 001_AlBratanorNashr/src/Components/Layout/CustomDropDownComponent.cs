/*
 * Renders a Bootstrap dropdown for picking a colour. The toggle button shows a swatch of the
 * current Value, and the menu lists one swatch-and-label link per item. Clicking an item only
 * reports that item's value through ValueChanged. The component never assigns Value itself, so the
 * parent must pass the new value back before the button swatch and the active item change.
 */
using Al_Bratanor_Nashr.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Al_Bratanor_Nashr.Components.Layout;

/// <summary>
/// A Bootstrap dropdown of colours: the button shows the chosen one, each item its swatch.
/// </summary>
public class CustomDropDownComponent : ComponentBase
{
    /// <summary>
    /// This is enumerated on every render, so it must not be null. Each item's Value serves both as
    /// the CSS background colour and as the key compared with Value.
    /// </summary>
    [Parameter] public IEnumerable<SelectListItem> DisplayOptionsItems { get; set; }
    [Parameter] public string Value { get; set; }
    [Parameter] public EventCallback<string> ValueChanged { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dropdown ms-2");
        builder.OpenElement(2, "button");
        builder.AddAttribute(3, "type", "button");
        builder.AddAttribute(4, "class", "btn btn-light dropdown-toggle");
        builder.AddAttribute(5, "data-bs-toggle", "dropdown");
        builder.AddAttribute(6, "aria-expanded", "false");
        builder.AddMarkupContent(7, $"<span class=\"color-swatch\" style=\"background-color:{Value}\"></span>");
        builder.CloseElement();
        builder.OpenElement(8, "ul");
        builder.AddAttribute(9, "class", "dropdown-menu");
        foreach (var item in DisplayOptionsItems)
        {
            builder.OpenElement(10, "li");
            builder.OpenElement(11, "a");
            builder.AddAttribute(12, "class", item.Value == Value ? "dropdown-item active" : "dropdown-item");
            builder.AddAttribute(13, "href", "#");
            // This keeps the "#" href from changing the page location when a link is clicked.
            builder.AddEventPreventDefaultAttribute(14, "onclick", true);
            // Each loop iteration captures its own item, so every link reports the value it was
            // rendered with.
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ValueChanged.InvokeAsync(item.Value)));
            builder.AddMarkupContent(16, $"<span class=\"color-swatch\" style=\"background-color:{item.Value}\"></span> ");
            // Display is added as markup, so any tags inside it render rather than show as text.
            builder.AddContent(17, new MarkupString(item.Display));
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }
}
