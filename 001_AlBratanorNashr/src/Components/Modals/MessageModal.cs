using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Al_Bratanor_Nashr.Components.Modals;

/// <summary>
/// A message with a close button, shown as "#Message".
/// </summary>
public class MessageModal : ComponentBase
{
    [Parameter] public string Title { get; set; }
    [Parameter] public string Text { get; set; }
    [Inject] private IStringLocalizer<NasherResources> Locale { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseModelComponent>(0);
        // Unlike the other dialogs, the title comes from the caller rather than from the resource
        // file.
        builder.AddComponentParameter(1, "Title", Title);
        builder.AddComponentParameter(2, "Id", "Message");
        // Text is added as plain content, so any markup in it is shown as text rather than
        // rendered.
        builder.AddComponentParameter(3, "Body", (RenderFragment)(body => body.AddContent(4, Text)));
        builder.AddComponentParameter(5, "Footer", (RenderFragment)(footer =>
        {
            footer.OpenElement(6, "button");
            footer.AddAttribute(7, "type", "button");
            footer.AddAttribute(8, "class", "btn btn-secondary");
            footer.AddAttribute(9, "data-bs-dismiss", "modal");
            footer.AddContent(10, (string)Locale["Close"]);
            footer.CloseElement();
        }));
        builder.CloseComponent();
    }
}
