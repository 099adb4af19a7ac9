/*
 * Fills the shared modal shell with the localized application title and the running assembly's
 * version, under the id About so other markup can open it as "#About".
 */
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Al_Bratanor_Nashr.Components.Modals;

/// <summary>
/// The app's name and version, shown as "#About".
/// </summary>
public class AboutModal : ComponentBase
{
    [Inject] private IStringLocalizer<NasherResources> Locale { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseModelComponent>(0);
        builder.AddComponentParameter(1, "Title", (string)Locale["About"]);
        builder.AddComponentParameter(2, "Id", "About");
        builder.AddComponentParameter(3, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(4, "h5");
            body.AddContent(5, (string)Locale["ApplicationTitle"]);
            body.CloseElement();
            body.OpenElement(6, "p");
            body.AddContent(7, (string)Locale["Version"]);
            body.AddContent(8, ": ");
            body.AddContent(9, typeof(AboutModal).Assembly.GetName().Version?.ToString(3));
            body.CloseElement();
        }));
        builder.CloseComponent();
    }
}
