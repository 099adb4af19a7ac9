/*
 * A Blazor modal that searches verses as the user types and lets the user jump to a verse's page.
 * Each input event passes the text to Search, which queries the context's Ayas for entries whose
 * SearchText contains it. Search stores the matches along with a verse count and a distinct-sura
 * count. After the handler, Blazor re-renders, and BuildRenderTree draws the counts and a results
 * table. Clicking a row runs the parent's GoToPageAction callback and then calls JavaScript to
 * hide the modal whose id is Search.
 */
using System.Linq.Expressions;
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Data.Models;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace Al_Bratanor_Nashr.Components.Modals;
public class SearchModal : ComponentBase
{
    [Inject] private NasherContext NasherContext { get; set; }
    /// <summary>
    /// Receives page number, sura id and verse number, in that order, as GoToPage passes them.
    /// </summary>
    [Parameter] public Action<int, int, int> GoToPageAction { get; set; }
    List<Aya> SearchResults { get; set; }
    string SearchWord { get; set; }
    int AyaCount { get; set; }
    int SuraCount { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals tied to each source position so render diffing can
        // match frames; the row loop reuses 55 to 69 on every iteration.
        builder.OpenComponent<BaseModelComponent>(0);
        builder.AddComponentParameter(1, "Title", (string)Locale["Search"]);
        // This id must match the "#Search" selector that GoToPage passes to hideBootStrapModal.
        builder.AddComponentParameter(2, "Id", "Search");
        builder.AddComponentParameter(3, "NoPadding", true);
        builder.AddAttribute(4, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(5, "div");
            body.AddAttribute(6, "style", "min-height:90vh;");

            body.OpenElement(7, "div");
            body.AddAttribute(8, "style", "background-color:#ece7e1;padding:10px 20px;");

            body.OpenElement(9, "div");
            body.AddAttribute(10, "class", "d-flex justify-content-between align-items-baseline");
            body.OpenElement(11, "label");
            body.AddAttribute(12, "class", "form-label");
            body.AddContent(13, (string)Locale["SearchWord"]);
            body.CloseElement();
            body.AddMarkupContent(14, " ");
            body.OpenComponent<InputText>(15);
            body.AddComponentParameter(16, "autocomplete", "off");
            // This handler runs Search on every input event, so results refresh while typing;
            // SearchWord itself is only set through ValueChanged below.
            body.AddComponentParameter(17, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnSearchInput));
            body.AddComponentParameter(18, "class", "form-control");
            body.AddComponentParameter(19, "placeholder", Locale["EnterSearchWord"]);
            body.AddComponentParameter(20, "aria-label", Locale["EnterSearchWord"]);
            body.AddComponentParameter(21, nameof(InputText.Value), SearchWord);
            body.AddComponentParameter(22, nameof(InputText.ValueChanged), EventCallback.Factory.Create<string>(this, value => SearchWord = value));
            body.AddComponentParameter(23, nameof(InputText.ValueExpression), (Expression<Func<string>>)(() => SearchWord));
            body.CloseComponent();
            body.CloseElement();

            body.AddMarkupContent(24, " ");
            body.OpenElement(25, "div");
            body.AddAttribute(26, "class", "mt-2");
            body.OpenElement(27, "span");
            body.AddAttribute(28, "style", "color:#8d733a;");
            body.AddAttribute(29, "class", "ms-3");
            body.AddContent(30, (string)Locale["AyaCount"]);
            body.AddContent(31, ": ");
            body.AddContent(32, AyaCount);
            body.CloseElement();
            body.AddMarkupContent(33, " ");
            body.OpenElement(34, "span");
            body.AddAttribute(35, "style", "color:#8d733a;");
            body.AddContent(36, (string)Locale["SuraCount"]);
            body.AddContent(37, ": ");
            body.AddContent(38, SuraCount);
            body.CloseElement();
            body.CloseElement();

            body.CloseElement();

            // Results are null after input of two characters or fewer, and the table is omitted
            // for both null and empty lists.
            if (SearchResults != null && SearchResults.Count > 0)
            {
                // rowNumber is a field incremented for each row, so it has to be reset here or
                // numbering would carry over from the previous render.
                rowNumber = 1;
                body.OpenElement(39, "table");
                body.AddAttribute(40, "class", "table table-responsive table-bordered searchtable");
                body.AddAttribute(41, "style", "border-color:#CFC3B4;");

                body.OpenElement(42, "thead");
                body.OpenElement(43, "tr");
                body.AddMarkupContent(44, "<th></th>");
                body.OpenElement(45, "th");
                body.AddContent(46, (string)Locale["SuraName"]);
                body.CloseElement();
                body.AddMarkupContent(47, " ");
                body.OpenElement(48, "th");
                body.AddContent(49, (string)Locale["AyaText"]);
                body.CloseElement();
                body.AddMarkupContent(50, " ");
                body.OpenElement(51, "th");
                body.AddContent(52, (string)Locale["PageNumber"]);
                body.CloseElement();
                body.CloseElement();
                body.CloseElement();

                body.AddMarkupContent(53, " ");
                body.OpenElement(54, "tbody");
                foreach (var aya in SearchResults)
                {
                    body.OpenElement(55, "tr");
                    // Each foreach iteration has its own aya variable, so each row's lambda opens
                    // the page of its own verse.
                    body.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoToPage(aya.PageNumber, aya.SuraId, aya.AyaNumber)));
                    body.OpenElement(57, "td");
                    body.AddContent(58, rowNumber++);
                    body.CloseElement();
                    body.AddMarkupContent(59, " ");
                    body.OpenElement(60, "td");
                    // The font name is a fixed prefix plus FontSuffix from the settings; if
                    // Settings is null, only the prefix remains.
                    body.AddAttribute(61, "style", "font-family: LQF_JOZA_SURA_QN" + SettingsHelper.Settings?.FontSuffix);
                    body.AddContent(62, aya.SuraName);
                    body.CloseElement();
                    body.AddMarkupContent(63, " ");
                    body.OpenElement(64, "td");
                    body.AddAttribute(65, "style", "font-family: Bratanor_EM" + SettingsHelper.Settings?.FontSuffix + ";");
                    // Wrapping the text in MarkupString inserts it as raw HTML rather than encoded
                    // text.
                    body.AddContent(66, new MarkupString(aya.OthmaniText));
                    body.CloseElement();
                    body.AddMarkupContent(67, " ");
                    body.OpenElement(68, "td");
                    body.AddContent(69, aya.PageNumber);
                    body.CloseElement();
                    body.CloseElement();
                }
                body.CloseElement();

                body.CloseElement();
            }

            body.CloseElement();
        }));
        builder.CloseComponent();
    }

    private void Search(string searchWord)
    {
        // Only input longer than two characters is searched. For example, "ab" clears the results
        // and "abc" runs a query.
        if (!string.IsNullOrEmpty(searchWord) && searchWord.Length > 2)
        {
            // ToList materializes the matches once, so the counts and the table below reuse the
            // same list without querying again.
            SearchResults = NasherContext.Ayas.Where(c => c.SearchText.Contains(searchWord)).ToList();
            AyaCount = SearchResults.Count;
            // Verses found in suras 2, 2 and 3 give an AyaCount of 3 and a SuraCount of 2.
            SuraCount = SearchResults.Select(c => c.SuraId).Distinct().Count();
        }
        else
        {
            SearchResults = null;
            AyaCount = 0;
            SuraCount = 0;
        }
    }

    private void OnSearchInput(ChangeEventArgs e)
    {
        // A null value becomes an empty string, which takes the clearing branch in Search.
        Search(e.Value?.ToString() ?? string.Empty);
    }

    async Task GoToPage(int pageNumber, int suraNumber, int ayaNumber)
    {
        // The parent callback runs before the modal is hidden; if no callback was supplied, the
        // modal is still hidden.
        GoToPageAction?.Invoke(pageNumber, suraNumber, ayaNumber);
        await JS.InvokeVoidAsync("hideBootStrapModal", "#Search");
    }

    [Inject] private IJSRuntime JS { get; set; }
    /// <summary>
    /// Holds the running row number shared between BuildRenderTree's reset and the per-row
    /// increment.
    /// </summary>
    int rowNumber = 1;
    [Inject] private IStringLocalizer<NasherResources> Locale { get; set; }
}
