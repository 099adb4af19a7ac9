/*
 * Hosts Blazor's router over this assembly's routable components. For a matched address it passes
 * the RouteData to RouteView, which renders that page; no default layout is set here.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Al_Bratanor_Nashr.Components;

/// <summary>
/// The root component of the BlazorWebView; the router shows Home at "/".
/// </summary>
public class Routes : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Router>(0);
        builder.AddComponentParameter(1, "AppAssembly", typeof(Routes).Assembly);
        // RenderFragment<RouteData> is a function that returns a fragment, which is why the
        // lambdas are nested.
        builder.AddComponentParameter(2, "Found", (RenderFragment<RouteData>)(routeData => found =>
        {
            found.OpenComponent<RouteView>(3);
            found.AddComponentParameter(4, "RouteData", routeData);
            found.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
