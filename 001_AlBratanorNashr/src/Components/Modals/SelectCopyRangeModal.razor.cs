/*
 * A Blazor modal lets the user pick a sura and an inclusive verse range, then builds a copy
 * payload from the database and hands it to a browser script. BaseModelComponent hosts the layout,
 * with three InputSelect dropdowns in its Body and the Copy and Cancel buttons in its Footer.
 * Picking a sura resets the range to the whole sura. Submitting the form or pressing Copy runs
 * SelectCopyRange, which calls ParseCopiedRange and then hides the modal. Suras are loaded once in
 * OnInitialized, and CurrentSurah is looked up from that list on every read.
 */
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Data.Models;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.Resources.Languages;
using Al_Bratanor_Nashr.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System.Linq.Expressions;
using System.Text;

namespace Al_Bratanor_Nashr.Components.Modals;

public class SelectCopyRangeModal : ComponentBase
{
    [Parameter]
    public int? SuraId { get; set; }
    /// <summary>
    /// CurrentSurah is null until Suras is loaded, or when SelectedSuraId matches no sura; setting
    /// it to null selects id 1.
    /// </summary>
    public Sura? CurrentSurah { get => Suras?.FirstOrDefault(c => c.Id == SelectedSuraId); set => SelectedSuraId = value?.Id ?? 1; }
    private int SelectedSuraId { get; set; }
    private List<Sura> Suras { get; set; }

    /// <summary>
    /// Both bounds start at 1 and stay that way only if OnParametersSet finds no matching sura.
    /// </summary>
    public int? StartAya { get; set; } = 1;
    public int? EndAya { get; set; } = 1;

    [Inject]
    private IJSRuntime JS { get; set; }

    [Inject]
    private IStringLocalizer<NasherResources> Locale { get; set; }

    [Inject]
    private NasherContext Context { get; set; }

    /// <summary>
    /// Each sequence number is fixed to its position in the source, so the option loops reuse the
    /// same numbers on every pass.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseModelComponent>(0);
        builder.AddComponentParameter(1, "Title", (string)Locale["SelectCopyRange"]);
        builder.AddComponentParameter(2, "Id", "SelectCopyRange");
        builder.AddAttribute(3, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(4, "form");
            // The form submit and the footer Copy button both lead to the same SelectCopyRange
            // handler.
            body.AddAttribute(5, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, SelectCopyRange));

            body.OpenElement(6, "div");
            body.AddAttribute(7, "class", "row");
            body.OpenElement(8, "label");
            body.AddAttribute(9, "class", "col-3");
            body.AddContent(10, (string)Locale["SuraName"]);
            body.CloseElement();
            body.OpenComponent<InputSelect<int>>(12);
            body.AddComponentParameter(13, "Value", SelectedSuraId);
            // The change goes through CurrentSuraChanged rather than a plain assignment, so
            // picking a new sura also resets the verse range.
            body.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<int>(this, (int e) => CurrentSuraChanged(e)));
            // InputBase components need ValueExpression, and rendering them without it throws.
            body.AddComponentParameter(15, "ValueExpression", (Expression<Func<int>>)(() => SelectedSuraId));
            body.AddAttribute(16, "class", "form-select col-9");
            body.AddAttribute(17, "placeholder", (string)Locale["ChooseSura"]);
            body.AddAttribute(18, "ChildContent", (RenderFragment)(options =>
            {
                if (Suras is not null)
                {
                    foreach (var c in Suras)
                    {
                        options.OpenElement(19, "option");
                        options.AddAttribute(20, "value", c.Id);
                        options.AddContent(21, c.Name);
                        options.CloseElement();
                    }
                }
            }));
            body.CloseComponent();
            body.CloseElement();

            body.OpenElement(23, "div");
            body.AddAttribute(24, "class", "row");
            body.OpenElement(25, "label");
            body.AddAttribute(26, "class", "col-3");
            body.AddContent(27, (string)Locale["FromAyaNumber"]);
            body.CloseElement();
            body.OpenComponent<InputSelect<int?>>(29);
            body.AddAttribute(30, "class", "form-select col-9");
            body.AddAttribute(31, "placeholder", (string)Locale["ChooseAya"]);
            body.AddComponentParameter(32, "Value", StartAya);
            body.AddComponentParameter(33, "ValueChanged", EventCallback.Factory.Create<int?>(this, (int? value) => StartAya = value));
            body.AddComponentParameter(34, "ValueExpression", (Expression<Func<int?>>)(() => StartAya));
            body.AddAttribute(35, "ChildContent", (RenderFragment)(options =>
            {
                // The options run from 1 to AyaCount, so a sura with 7 verses gives options 1 to
                // 7. With no sura, or an AyaCount of 0, the list is empty.
                if (CurrentSurah is not null && CurrentSurah.AyaCount > 0)
                {
                    for (int b = 1; b <= CurrentSurah.AyaCount; b++)
                    {
                        options.OpenElement(36, "option");
                        options.AddAttribute(37, "value", b);
                        options.AddContent(38, b);
                        options.CloseElement();
                    }
                }
            }));
            body.CloseComponent();
            body.CloseElement();

            body.OpenElement(40, "div");
            body.AddAttribute(41, "class", "row");
            body.OpenElement(42, "label");
            body.AddAttribute(43, "class", "col-3");
            body.AddContent(44, (string)Locale["ToAyaNumber"]);
            body.CloseElement();
            body.OpenComponent<InputSelect<int?>>(46);
            body.AddAttribute(47, "class", "form-select col-9");
            body.AddAttribute(48, "placeholder", (string)Locale["ChooseAya"]);
            body.AddComponentParameter(49, "Value", EndAya);
            body.AddComponentParameter(50, "ValueChanged", EventCallback.Factory.Create<int?>(this, (int? value) => EndAya = value));
            body.AddComponentParameter(51, "ValueExpression", (Expression<Func<int?>>)(() => EndAya));
            body.AddAttribute(52, "ChildContent", (RenderFragment)(options =>
            {
                if (CurrentSurah is not null && CurrentSurah.AyaCount > 0)
                {
                    for (int b = 1; b <= CurrentSurah.AyaCount; b++)
                    {
                        options.OpenElement(53, "option");
                        options.AddAttribute(54, "value", b);
                        options.AddContent(55, b);
                        options.CloseElement();
                    }
                }
            }));
            body.CloseComponent();
            body.CloseElement();

            body.CloseElement();
        }));
        builder.AddAttribute(56, "Footer", (RenderFragment)(footer =>
        {
            footer.OpenElement(57, "button");
            footer.AddAttribute(58, "type", "button");
            footer.AddAttribute(59, "class", "btn btn-primary");
            footer.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await SelectCopyRange()));
            footer.AddContent(61, (string)Locale["Copy"]);
            footer.CloseElement();
            footer.OpenElement(63, "button");
            footer.AddAttribute(64, "type", "button");
            footer.AddAttribute(65, "class", "btn btn-secondary");
            // Cancel has no C# handler; Bootstrap's data-bs-dismiss attribute closes the modal.
            footer.AddAttribute(66, "data-bs-dismiss", "modal");
            footer.AddContent(67, (string)Locale["Cancel"]);
            footer.CloseElement();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // The whole Suras table is read synchronously, once for the component's lifetime.
        Suras = Context.Suras.ToList();
        SelectedSuraId = SuraId ?? 1;
    }

    protected override void OnParametersSet()
    {
        // A null SuraId falls back to sura 1. The range then covers the whole sura, so AyaCount
        // 286 gives 1 to 286.
        SelectedSuraId = SuraId ?? 1;
        if (CurrentSurah is not null)
        {
            StartAya = 1;
            EndAya = CurrentSurah.AyaCount;
        }

        StateHasChanged();
    }

    private void CurrentSuraChanged(int id)
    {
        this.SelectedSuraId = id;
        if (CurrentSurah is not null)
        {
            StartAya = 1;
            EndAya = CurrentSurah.AyaCount;
        }

        StateHasChanged();
    }

    private async Task SelectCopyRange()
    {
        // With a null StartAya or EndAya, the lifted comparison is false, so nothing is copied,
        // but the modal is still hidden below.
        if (CurrentSurah is not null && StartAya > 0 && EndAya > 0)
        {
            await JS.InvokeVoidAsync("SelectCopyRange", ParseCopiedRange(CurrentSurah, StartAya.Value, EndAya.Value));
        }

        // This runs whether or not a copy happened, and it targets the element id passed to
        // BaseModelComponent.
        await JS.InvokeVoidAsync("hideBootStrapModal", "#SelectCopyRange");
    }

    /// <summary>
    /// Builds the copy payload for verses startAya..endAya (inclusive) of currentSura. If startAya
    /// is greater than endAya, the query matches no verses.
    /// </summary>
    public QuranCopyViewModel ParseCopiedRange(Sura currentSura, int startAya, int endAya)
    {
        // Settings are reloaded on each call, so CopyType reflects the setting at the moment of
        // copying.
        SettingsHelper.LoadSettings();

        // Ordering by verse number is what lets the page-grouping loop below open a new span only
        // when the page number rises.
        var ayas = Context.Ayas.Where(c => c.SuraId == currentSura.Id && c.AyaNumber >= startAya && c.AyaNumber <= endAya).OrderBy(c => c.AyaNumber).ToList();

        var sb = new StringBuilder();
        var lastPage = 0;
        foreach (var aya in ayas)
        {
            // In "fontface" mode, Text is wrapped in one span per page. For verses on pages 3, 3
            // and 4, this gives a page-3 span holding two verses, then a page-4 span. Any other
            // CopyType, or no settings, appends OthmaniText with no markup. Each verse is followed
            // by a single space in either mode.
            if (SettingsHelper.Settings?.CopyType == "fontface")
            {
                // A verse whose page number is not greater than the last one stays inside the
                // current span.
                if (aya.PageNumber > lastPage)
                {
                    // lastPage starts at 0, so the first verse opens a span without closing one.
                    if (lastPage > 0)
                    {
                        sb.Append("</span>");
                    }
                    lastPage = aya.PageNumber;
                    sb.Append($"<span class=\"quran_font quran_font_{lastPage}\">");
                }
                sb.Append(aya.Text + " ");
            }
            else
            {
                sb.Append(aya.OthmaniText + " ");
            }
        }
        // Closes the span left open for the last page, if any verse opened one.
        if (SettingsHelper.Settings?.CopyType == "fontface" && lastPage > 0)
        {
            sb.Append("</span>");
        }

        // The Min* fields echo the chosen sura and bounds as passed in, even when the query
        // matched no verses and Copy is empty.
        return new QuranCopyViewModel() { MinSuraNum = currentSura.Id, MinSuraName = currentSura.Name, MinSuraMinAyanum = startAya, MinSuraMaxAyanum = endAya, Copy = sb.ToString() };
    }
}
