/*
 * Lists the app's dialogs as buttons inside a modal with id ContextMenu. Each button uses
 * Bootstrap's data attributes to open the dialog whose id matches its entry, so no C# runs on
 * click.
 */
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Al_Bratanor_Nashr.Components.Modals;

/// <summary>
/// The menu behind Home's menu button. Each entry opens its dialog; Bootstrap hides this one.
/// </summary>
public class ContextMenuModal : ComponentBase
{
    [Inject] private IStringLocalizer<NasherResources> Locale { get; set; }

    /// <summary>
    /// Each name must equal both a rendered dialog's Id and a key in the resource file. The menu
    /// test checks that every target finds exactly one modal and that there are seven.
    /// </summary>
    private static readonly string[] Entries = ["Search", "GoToPage", "SuraList", "SelectCopyRange", "SelectThomnCopyRange", "Settings", "About"];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseModelComponent>(0);
        builder.AddComponentParameter(1, "Title", (string)Locale["Menu"]);
        builder.AddComponentParameter(2, "Id", "ContextMenu");
        builder.AddComponentParameter(3, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(4, "div");
            body.AddAttribute(5, "class", "list-group");
            foreach (var entry in Entries)
            {
                // The entry's id is also the resource key of its text.
                body.OpenElement(6, "button");
                body.AddAttribute(7, "type", "button");
                body.AddAttribute(8, "class", "list-group-item list-group-item-action");
                body.AddAttribute(9, "data-bs-toggle", "modal");
                // The "#" prefix turns the name into the CSS id selector that Bootstrap resolves.
                body.AddAttribute(10, "data-bs-target", "#" + entry);
                body.AddContent(11, (string)Locale[entry]);
                body.CloseElement();
            }
            body.CloseElement();
        }));
        builder.CloseComponent();
    }
}
