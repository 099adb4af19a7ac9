/*
 * Renders the root page of the reader: a splash screen while fonts load, then one Quran page with
 * its sura and juz headers, navigation controls and a set of modal dialogs. Every navigation path
 * (a button, the page box, a modal callback or a JavaScript call) ends in LoadPage. LoadPage looks
 * the page up in the database context, optionally highlights one aya and re-renders. The current
 * page number lives in the static PageNumberCalculator.CurrentPage, and the static _app field
 * points the JS-invokable static methods at the most recently constructed instance.
 * ParseCopiedQuran turns a set of word ids from the browser into formatted text plus the sura and
 * aya range it covers.
 */
using Al_Bratanor_Nashr.Components.Modals;
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Data.Models;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.Helpers.Interfaces;
using Al_Bratanor_Nashr.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Al_Bratanor_Nashr.Components.Pages
{
    [Route("/")]
    public class Home : ComponentBase
    {
        /// <summary>
        /// Set by the constructor so the static JSInvokable methods, which have no instance, can
        /// reach a component; with several instances it refers to whichever was constructed last.
        /// </summary>
        private static Home? _app = null;
        /// <summary>
        /// Chooses the stylesheet pair in BuildRenderTree and whether the copy button is rendered;
        /// only the value "windows" gets the non-MAC styles and the copy button.
        /// </summary>
        private string MainClass { get; set; } = "windows";
        public Home()
        {
            _app = this;
        }
        [Inject] NasherContext? Context { get; set; }
        [Inject] IFontHelper? FontHelper { get; set; }
        [Inject] IAdminHelper? AdminHelper { get; set; }
        [Inject] IJSRuntime? JS { get; set; }

        [Inject] IStringLocalizer<Al_Bratanor_Nashr.Resources.Languages.NasherResources>? Locale { get; set; }

        /// <summary>
        /// Both start false, which makes BuildRenderTree show the splash; OnAfterRenderAsync sets
        /// both once the loadFonts call returns.
        /// </summary>
        private bool FontsLoaded { get; set; }
        private bool FontsInstalled { get; set; }

        /// <summary>
        /// Percentage drawn as the width and label of the progress bar in the installing-fonts
        /// branch of the splash.
        /// </summary>
        private double Progress { get; set; }

        /// <summary>
        /// Header texts for the current page; LoadPage leaves the juz and sura headers empty on
        /// pages 1 and 2.
        /// </summary>
        private string JuzText { get; set; } = "";
        private string SuraText { get; set; } = "";
        /// <summary>
        /// Raw HTML of the page, rendered unescaped; an empty value makes BuildRenderTree show the
        /// loading text instead of the page.
        /// </summary>
        private string QuranPageText { get; set; } = "";
        /// <summary>
        /// Reads and writes the static PageNumberCalculator.CurrentPage, so the page number is
        /// shared with the static navigation methods rather than held per component.
        /// </summary>
        private string CurrentPage { get => PageNumberCalculator.CurrentPage; set => PageNumberCalculator.CurrentPage = value; }
        /// <summary>
        /// Sura of the current page, passed as SuraId to the copy-range modal.
        /// </summary>
        private Sura? CurrentSura {  get; set; }
        private async Task MenuButtonClicked(MouseEventArgs args)
        {
            // Opens the context menu dialog through a JavaScript helper that takes a CSS selector.
            await JS.InvokeVoidAsync("showBootStrapModal", "#ContextMenu");
        }
        private async Task CopyButtonClicked(MouseEventArgs args)
        {
            await JS.InvokeVoidAsync("copyText");
        }

        /// <summary>
        /// Called by the page number box's ValueChanged, so committing a typed number loads that
        /// page.
        /// </summary>
        private void CurrentPageChanged(string page)
        {
            LoadPage(page);
        }

        protected override void OnInitialized()
        {
            // Loads the page held in the shared static CurrentPage, so a new instance starts on
            // the page last stored there.
            LoadPage(CurrentPage);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // JavaScript interop is only usable after the component has rendered, so font loading
            // waits for the first render, with the 500 ms delay before the loadFonts call. Setting
            // both flags and calling StateHasChanged swaps the splash for the page view.
            if (firstRender)
            {
                await Task.Delay(500);
                await JS.InvokeVoidAsync("loadFonts");
                FontsLoaded = true;
                FontsInstalled = true;
                StateHasChanged();
            }
        }

        private string Direction
        {
            get
            {
                // Culture names such as "ar" or "ar-SA" give right-to-left layout; any other
                // culture gives left-to-right.
                if (CultureInfo.CurrentCulture.Name.StartsWith("ar"))
                {
                    return "rtl";
                }
                else
                {
                    return "ltr";
                }
            }
        }

        /// <summary>
        /// Central page loader. It normalises the requested number through PageNumberCalculator,
        /// stores it as CurrentPage, then fills the headers and page text from the QuranPages row
        /// with that Id. When the row is missing only CurrentPage changes and the old text stays;
        /// when Context is null nothing changes. The optional sura and aya arguments mark one aya
        /// for highlighting.
        /// </summary>
        private void LoadPage(string newPageNumber, string? suraToHighLight = null, string? ayaToHighLight = null)
        {
            if (Context != null)
            {
                int CurrentPageNumber = PageNumberCalculator.CalculatePageNumber(newPageNumber);
                // Stored before the lookup, so the page box shows the calculated number even if no
                // row matches.
                CurrentPage = CurrentPageNumber.ToString();
                var QuranPage = Context.QuranPages.FirstOrDefault(c => c.Id == CurrentPageNumber);

                if (QuranPage != null)
                {
                    var Sura = Context.Suras.FirstOrDefault(c => c.Id == QuranPage.SuraId);
                    QuranPageText = QuranPage.Text;
                    if (ayaToHighLight != null)
                    {
                        // Adds a class to the anchor whose id is built as a{sura}_{aya}; for sura
                        // 2 and aya 255 the tag <a id="a2_255"> becomes <a id="a2_255"
                        // class="aya_highlighted">. If the page has no such anchor the text is
                        // left as it is.
                        QuranPageText = QuranPageText.Replace($"<a id=\"a{suraToHighLight}_{ayaToHighLight}\">", $"<a id=\"a{suraToHighLight}_{ayaToHighLight}\" class=\"aya_highlighted\">");
                    }
                    // Pages 1 and 2 get no juz or sura header; these are the same pages that get
                    // page_border1 in BuildRenderTree.
                    JuzText = CurrentPageNumber > 2 ? QuranPage.JuzUnicode : "";
                    SuraText = CurrentPageNumber > 2 ? QuranPage.SuraUnicode : "";
                    CurrentSura = Sura;
                    // An explicit re-render is needed because callers include the static
                    // JS-invoked methods, which do not trigger rendering on their own.
                    StateHasChanged();
                }
            }
        }

        [JSInvokable]
        public static void LoadFirstPage()
        {
            _app?.LoadPage("1");
        }

        [JSInvokable]
        public static void LoadLastPage()
        {
            // 612 is the last page number here and also the max given to the page input.
            _app?.LoadPage("612");
        }

        [JSInvokable]
        public static void LoadNextPage()
        {
            // Starts from the shared static page, so page "10" loads "11"; no bounds are checked
            // here, and the value goes through CalculatePageNumber again inside LoadPage.
            int nextPage = PageNumberCalculator.CalculatePageNumber(PageNumberCalculator.CurrentPage) + 1;
            _app?.LoadPage(nextPage.ToString());
        }

        [JSInvokable]
        public static void LoadPrevPage()
        {
            // Mirror of LoadNextPage: page "10" loads "9", with the same lack of bounds checking
            // here.
            int previousPage = PageNumberCalculator.CalculatePageNumber(PageNumberCalculator.CurrentPage) - 1;
            _app?.LoadPage(previousPage.ToString());
        }

        [JSInvokable]
        public static SettingsViewModel? LoadSettings()
        {
            // Reloads the settings before returning them, so the caller gets the latest stored
            // values; ParseCopiedQuran reads its colours from the same SettingsHelper.Settings.
            SettingsHelper.LoadSettings();
            return SettingsHelper.Settings;
        }

        [JSInvokable]
        public static void GoToPage(string page)
        {
            _app?.LoadPage(page);
        }

        [JSInvokable]
        public static QuranCopyViewModel ParseCopiedQuran(List<int> quranWordIds)
        {
            // Requires a constructed Home with an injected Context. Words are matched by WordID
            // and come back in the order the query yields, not the order of quranWordIds; ids with
            // no matching word are dropped.
            var CopiedWords = _app!.Context!.Words.Where(c => quranWordIds.Contains(c.WordID)).ToList();

            var QuranCopyViewModel = new QuranCopyViewModel();

            // With no matching words the range fields keep their defaults, and Copy becomes an
            // empty string because nothing is joined.
            if (CopiedWords.Count > 0)
            {
                QuranCopyViewModel.MinSuraNum = CopiedWords.Min(c => c.SuraNum);
                QuranCopyViewModel.MaxSuraNum = CopiedWords.Max(c => c.SuraNum);

                var minsura = _app.Context.Suras.FirstOrDefault(c => c.Id == QuranCopyViewModel.MinSuraNum);

                QuranCopyViewModel.MinSuraName = minsura?.Name;
                QuranCopyViewModel.MinSuraMinAyanum = CopiedWords.Where(c => c.SuraNum == QuranCopyViewModel.MinSuraNum).Min(c => c.AyaNum_MD1);

                Sura? maxsura = null;
                // The end of the range goes into different fields depending on whether the
                // selection crosses a sura. Words from sura 2 ayas 5 to 7 give MinSuraMinAyanum 5
                // and MinSuraMaxAyanum 7. Words from sura 1 aya 6 to sura 2 aya 3 give
                // MinSuraMinAyanum 6, MaxSuraMaxAyanum 3 and a MaxSuraName.
                if (QuranCopyViewModel.MaxSuraNum != QuranCopyViewModel.MinSuraNum)
                {
                    maxsura = _app.Context.Suras.FirstOrDefault(c => c.Id == QuranCopyViewModel.MaxSuraNum);
                    QuranCopyViewModel.MaxSuraMaxAyanum = CopiedWords.Where(c => c.SuraNum == QuranCopyViewModel.MaxSuraNum).Max(c => c.AyaNum_MD1);
                    QuranCopyViewModel.MaxSuraName = maxsura?.Name;
                }
                else
                {
                    QuranCopyViewModel.MinSuraMaxAyanum = CopiedWords.Where(c => c.SuraNum == QuranCopyViewModel.MinSuraNum).Max(c => c.AyaNum_MD1);
                }
            }

            var quranText = new List<string>();
            for (var c = 0; c < CopiedWords.Count; c++)
            {
                // Words with no Othmani text are skipped entirely, including any aya number they
                // would have added.
                if (!string.IsNullOrEmpty(CopiedWords[c].WordOthmani))
                {
                    // Two marker values of WordNoDic get coloured spans using the settings
                    // colours; when Settings is null the colour value is left empty.
                    if (CopiedWords[c].WordNoDic == "سجدة")
                    {
                        quranText.Add($"<span style=\"color:{SettingsHelper.Settings?.SajdaColor}\">{CopiedWords[c].WordOthmani}</span>");
                    }
                    else if (CopiedWords[c].WordNoDic == "*")
                    {
                        quranText.Add($"<span style=\"color:{SettingsHelper.Settings?.StarColor}\">{CopiedWords[c].WordOthmani}</span>");
                    }
                    else
                    {
                        quranText.Add(CopiedWords[c].WordOthmani);
                    }

                    // After the last word of an aya its number is appended as its own item, so
                    // words w1 and w2 ending aya 3 give "w1 w2 3".
                    if (CopiedWords[c].AyaEnd)
                    {
                        quranText.Add(CopiedWords[c].AyaNum_MD1.ToString());
                    }
                }
            }

            QuranCopyViewModel.Copy = string.Join(" ", quranText);

            return QuranCopyViewModel;
        }

        /// <summary>
        /// Hand-written render tree. Each sequence number is fixed to its source position and lets
        /// Blazor match elements between renders, so each must stay unique and constant; reusing or
        /// reordering them breaks diffing. The message modal is always rendered, and the rest
        /// depends on the font flags and on whether page text exists.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (MainClass == "windows")
            {
                builder.AddMarkupContent(0, "<link rel=\"stylesheet\" href=\"/css/fonts.css?2.0.0\">\n<link rel=\"stylesheet\" href=\"/css/quranpage.css?2.0.0\">");
            }
            else
            {
                builder.AddMarkupContent(1, "<link rel=\"stylesheet\" href=\"/css/fonts_MAC.css?2.0.0\">\n<link rel=\"stylesheet\" href=\"/css/quranpage_MAC.css?2.0.0\">");
            }

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "dir", Direction);
            builder.AddAttribute(4, "class", MainClass);

            // Rendered on every pass with the fonts warning title and text, whichever branch
            // follows.
            builder.OpenComponent<MessageModal>(5);
            builder.AddComponentParameter(6, "Title", (string)Locale!["Warning"]);
            builder.AddComponentParameter(7, "Text", (string)Locale["FontsWarning"]);
            builder.CloseComponent();

            // The splash shows only while neither flag is set. Inside it, FontsLoaded false gives
            // a static 0% bar, and FontsLoaded true with FontsInstalled false gives a bar driven
            // by Progress.
            if (!FontsLoaded && !FontsInstalled)
            {
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "appsplashcontainer");

                builder.OpenElement(10, "img");
                builder.AddAttribute(11, "class", "appsplash");
                builder.AddAttribute(12, "src", "/css/images/splash.png");
                builder.AddAttribute(13, "alt", (string)Locale["Loading"]);
                builder.CloseElement();

                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "alert font-over");
                if (!FontsLoaded)
                {
                    builder.AddContent(16, (string)Locale["LoadingFonts"]);
                    // Both progress bars use the id fontloadercounter.
                    builder.AddMarkupContent(17, "<div class=\"progress\"><div class=\"progress-bar\" id=\"fontloadercounter\" role=\"progressbar\" style=\"width: 0%;\" aria-valuenow=\"0\" aria-valuemin=\"0\" aria-valuemax=\"100\">\n0%\n</div></div>");
                }
                else
                {
                    builder.AddContent(18, (string)Locale["InstallingMissingFonts"]);
                    builder.OpenElement(19, "div");
                    builder.AddAttribute(20, "class", "progress");
                    builder.OpenElement(21, "div");
                    builder.AddAttribute(22, "class", "progress-bar");
                    builder.AddAttribute(23, "id", "fontloadercounter");
                    builder.AddAttribute(24, "role", "progressbar");
                    builder.AddAttribute(25, "style", "width: " + Progress.ToString() + "%;");
                    builder.AddAttribute(26, "aria-valuenow", "0");
                    builder.AddAttribute(27, "aria-valuemin", "0");
                    builder.AddAttribute(28, "aria-valuemax", "100");
                    builder.AddContent(29, Progress);
                    builder.AddMarkupContent(30, "%\n");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<ContextMenuModal>(31);
                builder.CloseComponent();

                builder.OpenComponent<SearchModal>(32);
                // Search results arrive as page, sura and aya numbers and are passed to LoadPage,
                // so the found aya is highlighted.
                builder.AddComponentParameter(33, "GoToPageAction", new Action<int, int, int>((page, sura, aya) => LoadPage(page.ToString(), sura.ToString(), aya.ToString())));
                builder.CloseComponent();

                builder.OpenComponent<GoToPageModal>(34);
                builder.AddComponentParameter(35, "CurrentPage", CurrentPage);
                // Both page-picking modals route to LoadPage without highlighting.
                builder.AddComponentParameter(36, "GoToPageAction", new Action<string>(page => LoadPage(page)));
                builder.CloseComponent();

                builder.OpenComponent<SuraListModal>(37);
                builder.AddComponentParameter(38, "GoToPageAction", new Action<string>(page => LoadPage(page)));
                builder.CloseComponent();

                builder.OpenComponent<SelectCopyRangeModal>(39);
                builder.AddComponentParameter(40, "SuraId", CurrentSura?.Id);
                builder.CloseComponent();

                builder.OpenComponent<SelectThomnCopyRangeModal>(41);
                builder.AddComponentParameter(42, "CurrentPage", CurrentPage);
                builder.CloseComponent();

                builder.OpenComponent<AboutModal>(43);
                builder.CloseComponent();

                builder.OpenComponent<SettingsModal>(44);
                builder.CloseComponent();

                if (string.IsNullOrEmpty(QuranPageText))
                {
                    builder.OpenElement(45, "p");
                    builder.OpenElement(46, "em");
                    builder.AddContent(47, (string)Locale["Loading"]);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(48, "div");
                    builder.AddAttribute(49, "id", "page_container");

                    builder.OpenElement(50, "div");
                    builder.AddAttribute(51, "id", "image_boundry");

                    builder.OpenElement(52, "div");
                    // Pages 1 and 2 use a different border class, matching the empty headers
                    // LoadPage sets for them.
                    builder.AddAttribute(53, "class", "page_border " + (CurrentPage == "1" || CurrentPage == "2" ? "page_border1" : "page_border2"));

                    builder.OpenElement(54, "div");
                    builder.AddAttribute(55, "id", "page_wrapper");

                    builder.OpenElement(56, "div");
                    builder.AddAttribute(57, "class", "quran");

                    builder.OpenElement(58, "div");
                    builder.AddAttribute(59, "id", "header_wrapper");
                    builder.OpenElement(60, "div");
                    builder.AddAttribute(61, "id", "sura");
                    builder.AddContent(62, SuraText);
                    builder.CloseElement();
                    builder.AddMarkupContent(63, "\n");
                    builder.OpenElement(64, "div");
                    builder.AddAttribute(65, "id", "part");
                    builder.AddContent(66, JuzText);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.AddMarkupContent(67, "\n");
                    builder.OpenElement(68, "span");
                    // The class name includes the page number, so page 45 gets "quran_font
                    // quran_font_45".
                    builder.AddAttribute(69, "class", "quran_font quran_font_" + CurrentPage);
                    // Cast to MarkupString so the stored HTML, including the aya anchors used for
                    // highlighting, is inserted as markup rather than escaped text.
                    builder.AddContent(70, (MarkupString)QuranPageText);
                    builder.CloseElement();

                    builder.CloseElement();

                    builder.AddMarkupContent(71, "\n");
                    builder.OpenElement(72, "div");
                    builder.AddAttribute(73, "class", "pagination-container");

                    if (MainClass == "windows")
                    {
                        builder.OpenElement(74, "div");
                        builder.AddAttribute(75, "class", "page-item");
                        builder.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<MouseEventArgs, Task>(CopyButtonClicked)));
                        builder.AddMarkupContent(77, "<img src=\"/css/images/copy.svg\">");
                        builder.CloseElement();
                    }

                    builder.OpenElement(78, "div");
                    builder.AddAttribute(79, "class", "page-item");
                    builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<MouseEventArgs, Task>(MenuButtonClicked)));
                    builder.AddMarkupContent(81, "<img src=\"/css/images/list-icon.svg\">");
                    builder.CloseElement();

                    builder.AddMarkupContent(82, "\n");
                    builder.OpenElement(83, "div");
                    builder.AddAttribute(84, "class", "page-item");
                    builder.AddAttribute(85, "title", (string)Locale["FirstPage"]);
                    // The static navigation methods are wrapped as click handlers; they act
                    // through _app rather than on this instance directly.
                    builder.AddAttribute(86, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(LoadFirstPage)));
                    builder.OpenElement(87, "img");
                    builder.AddAttribute(88, "src", (string)Locale["GoFirst"]);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.AddMarkupContent(89, "\n");
                    builder.OpenElement(90, "div");
                    builder.AddAttribute(91, "class", "page-item");
                    builder.AddAttribute(92, "title", (string)Locale["Previous"]);
                    builder.AddAttribute(93, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(LoadPrevPage)));
                    builder.OpenElement(94, "img");
                    builder.AddAttribute(95, "src", (string)Locale["GoPrev"]);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.AddMarkupContent(96, "\n");
                    // Value, ValueChanged and ValueExpression together are the expanded form of
                    // @bind-Value; ValueChanged sends the committed text to CurrentPageChanged.
                    builder.OpenComponent<InputText>(97);
                    builder.AddComponentParameter(98, "autocomplete", "off");
                    builder.AddComponentParameter(99, "MaxLength", "3");
                    builder.AddComponentParameter(100, "min", 1);
                    builder.AddComponentParameter(101, "max", 612);
                    builder.AddComponentParameter(102, "type", "text");
                    builder.AddComponentParameter(103, "class", "pagination-text");
                    builder.AddComponentParameter(104, "Value", CurrentPage);
                    builder.AddComponentParameter(105, "ValueChanged", EventCallback.Factory.Create<string>(this, new Action<string>(CurrentPageChanged)));
                    builder.AddComponentParameter(106, "ValueExpression", (Expression<Func<string>>)(() => CurrentPage));
                    builder.CloseComponent();

                    builder.AddMarkupContent(107, "\n");
                    builder.OpenElement(108, "div");
                    builder.AddAttribute(109, "class", "page-item");
                    builder.AddAttribute(110, "title", (string)Locale["Next"]);
                    builder.AddAttribute(111, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(LoadNextPage)));
                    builder.OpenElement(112, "img");
                    builder.AddAttribute(113, "src", (string)Locale["GoNext"]);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.AddMarkupContent(114, "\n");
                    builder.OpenElement(115, "div");
                    builder.AddAttribute(116, "class", "page-item");
                    builder.AddAttribute(117, "title", (string)Locale["Last"]);
                    builder.AddAttribute(118, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(LoadLastPage)));
                    builder.OpenElement(119, "img");
                    builder.AddAttribute(120, "src", (string)Locale["GoLast"]);
                    builder.CloseElement();
                    builder.CloseElement();

                    // Closes the pagination bar, then page_wrapper, the page border, image_boundry
                    // and page_container, in that order.
                    builder.CloseElement();

                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }

            // Closes the outer div that carries the text direction and MainClass.
            builder.CloseElement();
        }
    }
}
