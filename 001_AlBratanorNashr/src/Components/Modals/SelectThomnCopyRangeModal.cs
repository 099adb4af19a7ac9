/*
 * Shows a modal where the user picks one of 480 eighth-sections, then sends that section's text to
 * the browser. The markup is built by hand with RenderTreeBuilder. A BaseModelComponent gets a
 * title, an id, a body fragment and a footer fragment. The body is a form whose select is bound to
 * SelectedThomn, and the footer holds Copy and Cancel buttons. Whenever parameters arrive, the
 * choice is preset from the thomn of the page named by CurrentPage. Copy, or submitting the form,
 * builds a QuranCopyViewModel through ParseCopiedRange, passes it to the JavaScript function
 * SelectCopyRange, and then hides the modal.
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
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System.Linq.Expressions;
using System.Text;

namespace Al_Bratanor_Nashr.Components.Modals
{
    public class SelectThomnCopyRangeModal : ComponentBase
    {
        [Parameter] public string CurrentPage { get; set; }
        /// <summary>
        /// Nullable so the select can hold no value; the select's title falls back to section 1
        /// when it is empty.
        /// </summary>
        int? SelectedThomn { get; set; }
        IEnumerable<int> Thomns { get; set; }
        [Inject] private NasherContext NasherContext { get; set; }
        [Inject] private IJSRuntime JS { get; set; }
        [Inject] private IStringLocalizer<NasherResources> Locale { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BaseModelComponent>(0);
            builder.AddComponentParameter(1, "Title", Locale["SelectThomnCopyRange"].Value);
            // SelectThomnCopyRange later passes "#SelectThomnCopyRange" to hideBootStrapModal, so
            // this id and that selector must change together.
            builder.AddComponentParameter(2, "Id", "SelectThomnCopyRange");
            builder.AddAttribute(3, "Body", (RenderFragment)(body =>
            {
                body.OpenElement(4, "form");
                body.AddAttribute(5, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, SelectThomnCopyRange));
                body.OpenElement(6, "div");
                body.AddAttribute(7, "class", "row");
                body.OpenElement(8, "label");
                body.AddAttribute(9, "class", "col-3");
                body.AddContent(10, Locale["ThomnName"].Value);
                body.CloseElement();

                body.OpenComponent<InputSelect<int?>>(12);
                // The tooltip shows the translated name of the current choice, or of section 1
                // while nothing is chosen.
                body.AddAttribute(13, "title", TranslateThomn(SelectedThomn.GetValueOrDefault(1)));
                body.AddAttribute(14, "class", "form-select col-9");
                body.AddAttribute(15, "placeholder", Locale["ChooseThomn"].Value);
                body.AddComponentParameter(16, "Value", SelectedThomn);
                // The callback's receiver is this component, so it re-renders after a change,
                // which refreshes the title above.
                body.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<int?>(this, (int? value) => { SelectedThomn = value; }));
                // InputSelect, like every InputBase component, needs ValueExpression to identify
                // the bound field.
                body.AddComponentParameter(18, "ValueExpression", (Expression<Func<int?>>)(() => SelectedThomn));
                body.AddComponentParameter(19, "ChildContent", (RenderFragment)(options =>
                {
                    if (Thomns != null)
                    {
                        foreach (var thomn in Thomns)
                        {
                            string thomnName = TranslateThomn(thomn);
                            // These sequence numbers stay fixed inside the loop because Blazor
                            // diffs by source position, so every option reuses 20 to 23.
                            options.OpenElement(20, "option");
                            options.AddAttribute(21, "value", thomn);
                            options.AddAttribute(22, "title", thomnName);
                            options.AddContent(23, thomnName);
                            options.CloseElement();
                        }
                    }
                }));
                body.CloseComponent();

                body.CloseElement();
                body.CloseElement();
            }));
            builder.AddAttribute(24, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenElement(25, "button");
                footer.AddAttribute(26, "type", "button");
                footer.AddAttribute(27, "class", "btn btn-primary");
                // Runs the same handler as the form's submit.
                footer.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await SelectThomnCopyRange()));
                footer.AddContent(29, Locale["Copy"].Value);
                footer.CloseElement();

                footer.OpenElement(31, "button");
                footer.AddAttribute(32, "type", "button");
                footer.AddAttribute(33, "class", "btn btn-secondary");
                // Bootstrap's data attribute closes the modal here; no component code runs.
                footer.AddAttribute(34, "data-bs-dismiss", "modal");
                footer.AddContent(35, Locale["Cancel"].Value);
                footer.CloseElement();
            }));
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // 480 is 30 juz × 2 hizb × 4 quarters × 2 eighths, the range TranslateThomn decodes.
            Thomns = Enumerable.Range(1, 480);
        }
        protected override void OnParametersSet()
        {

            // A non-numeric page, or a number with no row in QuranPages, presets section 1.
            if (int.TryParse(CurrentPage, out var p))
            {
                var quranPage = NasherContext.QuranPages.Find(p);
                SelectedThomn = quranPage?.ThomnNumber ?? 1;
            }
            else
            {
                SelectedThomn = 1;
            }
            StateHasChanged();


        }

        private void SelectedThomnChanged(int id)
        {
            SelectedThomn = id;
            StateHasChanged();

        }

        private async Task SelectThomnCopyRange()
        {
            // With no selection nothing is sent, but the modal still closes.
            if (SelectedThomn.HasValue)
                await JS.InvokeVoidAsync("SelectCopyRange", ParseCopiedRange(SelectedThomn.Value));

            await JS.InvokeVoidAsync("hideBootStrapModal", "#SelectThomnCopyRange");
        }

        /// <summary>
        /// Loads one section's ayas in Id order. It records the first sura with its lowest and
        /// highest aya numbers, and the last sura with its highest aya number. It then joins the
        /// aya texts into one HTML string. The int Min and Max over AyaNumber need the section to
        /// have at least one aya.
        /// </summary>
        public QuranCopyViewModel ParseCopiedRange(int thomnNumber)
        {
            SettingsHelper.LoadSettings();

            var quranAyas = NasherContext.Ayas.Where(c => c.ThomnNumber == thomnNumber).OrderBy(c => c.Id).ToList();
            StringBuilder copy = new StringBuilder();
            int currentPage = 0;
            var minSuraNum = quranAyas.Min(c => c.SuraId);
            var minSuraInfo = NasherContext.Suras.FirstOrDefault(c => c.Id == minSuraNum);
            int minAyaNumber = quranAyas.Where(c => c.SuraId == minSuraNum).Min(c => c.AyaNumber);
            int maxAyaNumber = quranAyas.Where(c => c.SuraId == minSuraNum).Max(c => c.AyaNumber);
            var maxSuraNum = quranAyas.Max(c => c.SuraId);
            int maxSuraMaxAyaNumber = quranAyas.Where(c => c.SuraId == maxSuraNum).Max(c => c.AyaNumber);
            var maxSuraInfo = NasherContext.Suras.FirstOrDefault(c => c.Id == maxSuraNum);

            // Zero means no sura has been seen yet. A range that starts inside a sura records that
            // sura on its first aya, so a besm span only goes between suras, never before the
            // first. Example: from sura 2 aya 5 into sura 3, the first aya sets 2, and sura 3 aya
            // 1 appends one besm span.
            int? lastSura = 0;
            foreach (var aya in quranAyas)
            {
                if (aya.AyaNumber > 1)
                {
                    if (lastSura == 0)
                        lastSura = aya.SuraId;
                }
                // When Settings is null or CopyType is anything else, the OthmaniText branch runs
                // instead.
                if (SettingsHelper.Settings?.CopyType == "fontface")
                {
                    // Each new page closes the previous span and opens one with a page-specific
                    // font class; the currentPage check skips a closing tag before the first span.
                    if (aya.PageNumber > currentPage)
                    {
                        if (currentPage > 0)
                            copy.Append("</span>");

                        currentPage = aya.PageNumber;
                        copy.Append($"<span class=\"quran_font quran_font_{currentPage}\">");
                    }

                    if (aya.AyaNumber == 1 && aya.SuraId != lastSura)
                    {
                        if (lastSura > 0)
                            copy.Append("<span class=\"besm\"></span>");
                        lastSura = aya.SuraId;
                    }
                    copy.Append(aya.Text + " ");
                }
                else
                {
                    if (aya.AyaNumber == 1 && aya.SuraId != lastSura)
                    {
                        if (lastSura > 0)
                        {
                            copy.Append("<span class=\"besm\"></span>");
                        }
                        lastSura = aya.SuraId;

                    }
                    copy.Append(aya.OthmaniText + " ");
                }
            }

            // Closes the last page span opened in the loop.
            if (SettingsHelper.Settings?.CopyType == "fontface")
            {
                copy.Append("</span>");
            }

            return new QuranCopyViewModel
            {
                MinSuraNum = minSuraInfo?.Id,
                MaxSuraNum = maxSuraInfo?.Id,
                MinSuraName = minSuraInfo?.Name,
                MaxSuraName = maxSuraInfo?.Name,
                MinSuraMinAyanum = minAyaNumber,
                MinSuraMaxAyanum = maxAyaNumber,
                MaxSuraMaxAyanum = maxSuraMaxAyaNumber,
                Copy = copy.ToString()
            };
        }

        private string TranslateThomn(int thomnNumber)
        {
            // A zero-based index lets the divisions and remainders below start at 0.
            thomnNumber--;
            // Worked example for section 20: the index is 19, juz = 19 / 16 + 1 = 2, thomn = 19 % 8
            // + 1 = 4, rob = (4 + 1) / 2 = 2, and hezb = 1 because 19 % 16 = 3 is below 8.
            int juz = thomnNumber / 16 + 1;
            int thomn = (thomnNumber % 8) + 1;
            int rob = (thomn + 1) / 2;
            // For section 480 the index is 479, which gives juz 30, eighth 8, quarter 4, and hizb
            // 2 because 479 % 16 = 15.
            int hezb = thomnNumber % 16 >= 8 ? 2 : 1;


            // The hizb is counted within its juz, the quarter and the eighth within their hizb.
            return $"{Locale["JuzNumberName", Locale["Number_" + juz]]} {Locale["HezbNumberName", Locale["Number_" + hezb]]} {Locale["RobNumberName", Locale["Number_" + rob]]} {Locale["ThomnNumberName", Locale["Number_" + thomn]]}";
        }
    }
}
