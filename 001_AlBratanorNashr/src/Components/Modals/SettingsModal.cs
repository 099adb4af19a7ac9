/*
 * Renders a settings dialog whose controls read and write the shared SettingsHelper.Settings
 * object directly, and then persists those values on Save. BuildRenderTree hands
 * BaseModelComponent a body and a footer fragment. RenderBody builds language, Quranic text copy,
 * attribution and addition groups out of small helpers that each open their own region.
 * OnInitialized loads the settings and records the active culture before the first render, so the
 * body can show a restart warning when the chosen language differs. SaveSettings adjusts
 * platform-specific values, saves, applies the language and closes the dialog through a JavaScript
 * call.
 */
#pragma warning disable CS1591

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using Al_Bratanor_Nashr.Components.Layout;
using Al_Bratanor_Nashr.Data.Constants;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.Helpers.Interfaces;
using Al_Bratanor_Nashr.Resources.Languages;
using Al_Bratanor_Nashr.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace Al_Bratanor_Nashr.Components.Modals
{
    /// <summary>
    /// Modal component built in code rather than markup, so every element and attribute carries an
    /// explicit sequence number that the renderer uses to match the same position across renders.
    /// </summary>
    public class SettingsModal : ComponentBase
    {
        [Parameter]
        public Action<string> GoToPageAction { get; set; }

        [Inject]
        private IFontHelper FontHelper { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Culture name taken once in OnInitialized, such as "ar" or "en-US"; RenderBody compares
        /// it by exact string equality with the selected language.
        /// </summary>
        private string CurrentLanguage { get; set; }

        /// <summary>
        /// Font names from IFontHelper.ListFonts, filled in OnInitialized and used only as the
        /// options of the attribution font select; a null list renders a select with no options.
        /// </summary>
        private List<string> ArabicFonts { get; set; }

        /// <summary>
        /// Passes the localized title, the element Id "Settings" and the two render fragments to
        /// BaseModelComponent; that Id is the one SaveSettings targets with the "#Settings"
        /// selector when it hides the dialog.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BaseModelComponent>(0);
            builder.AddAttribute(1, "Title", (string)this.Locale["Settings"]);
            builder.AddAttribute(2, "Id", "Settings");
            builder.AddAttribute(3, "Body", (RenderFragment)this.RenderBody);
            builder.AddAttribute(4, "Footer", (RenderFragment)this.RenderFooter);
            builder.CloseComponent();
        }

        private void RenderBody(RenderTreeBuilder builder)
        {
            // Without loaded settings the body renders nothing, because every control below
            // dereferences SettingsHelper.Settings.
            if (SettingsHelper.Settings == null)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "settings-container");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "setting-group container-fluid");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row");
            this.RenderLabel(builder, 6, "title form-label col-4", "DisplayLanguage", false);
            // The language select writes each change straight into
            // SettingsHelper.Settings.Language; the option text is looked up as "Language_" plus
            // the code, so a code "en" needs the resource key "Language_en".
            this.RenderSelect(builder, 7, "form-select col-8", null, null,
                SettingsHelper.Settings.Language,
                value => SettingsHelper.Settings.Language = value,
                () => SettingsHelper.Settings.Language,
                options =>
                {
                    if (ViewConstants.Languages != null)
                    {
                        foreach (string language in ViewConstants.Languages)
                        {
                            options.OpenElement(0, "option");
                            options.AddAttribute(1, "value", language);
                            options.AddContent(2, (string)this.Locale["Language_" + language]);
                            options.CloseElement();
                        }
                    }
                });
            builder.CloseElement();
            builder.CloseElement();

            // The warning is shown as soon as the selection differs from the culture captured at
            // initialization; for example a culture of "ar" with "en" selected differs, so the
            // restart notice appears on the next render.
            if (SettingsHelper.Settings.Language != this.CurrentLanguage)
            {
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "alert alert-warning");
                builder.AddContent(10, (string)this.Locale["MustRestartLanguage"]);
                builder.CloseElement();
            }

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "setting-group container-fluid");
            this.RenderLabel(builder, 13, "h6 pt-2 title col-12 form-label", "QuranicTextCopyOptions", false);
            // The copy type radios render only when MainClass is "windows"; SaveSettings sets
            // CopyType itself when MainClass is "maccatalyst".
            if (this.MainClass == "windows")
            {
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "d-flex align-items-baseline justify-content-between mb-3");
                this.RenderLabel(builder, 16, "form-label", "CopyType", true);
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "control-container w-100 d-flex justify-content-around");
                this.RenderRadioGroup(builder, 19, "CopyType", ViewConstants.CopyTypes, "copytype", "CopyType_",
                    SettingsHelper.Settings.CopyType,
                    value => SettingsHelper.Settings.CopyType = value,
                    () => SettingsHelper.Settings.CopyType);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "d-flex align-items-baseline justify-content-between mb-3");
            this.RenderLabel(builder, 22, "form-label", "FontSize", true);
            // Font size uses the +/- stepper bound through a getter and a setter lambda, because
            // it needs to read the current value again each time a button is clicked.
            this.RenderSizeStepper(builder, 23, "fontSize",
                () => SettingsHelper.Settings.FontSize,
                value => SettingsHelper.Settings.FontSize = value);
            this.RenderLabel(builder, 24, "form-label", "FontType", true);
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "control-container w-auto");
            // Unlike the other groups, the text prefix here has no trailing underscore, so an
            // option "x" is labelled with the resource key "FontTypex".
            this.RenderRadioGroup(builder, 27, "FontType", ViewConstants.FontTypes, "fonttype", "FontType",
                SettingsHelper.Settings.FontType,
                value => SettingsHelper.Settings.FontType = value,
                () => SettingsHelper.Settings.FontType);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "d-flex align-items-baseline justify-content-between");
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "d-flex align-items-baseline justify-content-between mb-2");
            this.RenderLabel(builder, 32, "form-label", "FontColor", false);
            this.RenderColorDropDown(builder, 33, SettingsHelper.Settings.FontColor,
                value => SettingsHelper.Settings.FontColor = value);
            builder.CloseElement();
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "d-flex align-items-baseline justify-content-between mb-2");
            this.RenderLabel(builder, 36, "form-label", "StarColor", false);
            this.RenderColorDropDown(builder, 37, SettingsHelper.Settings.StarColor,
                value => SettingsHelper.Settings.StarColor = value);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "d-flex align-items-baseline justify-content-start mb-2");
            this.RenderLabel(builder, 40, "ms-3", "SajdaColor", false);
            this.RenderColorDropDown(builder, 41, SettingsHelper.Settings.SajdaColor,
                value => SettingsHelper.Settings.SajdaColor = value);
            builder.CloseElement();

            // The brackets controls appear under the same "windows" condition as the copy type,
            // and HasBrackets is likewise set to false on save when MainClass is "maccatalyst".
            if (this.MainClass == "windows")
            {
                builder.OpenElement(42, "div");
                builder.AddAttribute(43, "class", "d-flex align-items-baseline justify-content-start mb-2");
                this.RenderLabel(builder, 44, "form-label", "HasBrackets", true);
                builder.OpenElement(45, "div");
                builder.AddAttribute(46, "class", "d-flex align-items-baseline justify-content-start flex-wrap");
                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", "control-container w-100 d-flex justify-content-around mb-3");
                // Bound as bool? with two radios carrying false and true; a null HasBrackets
                // leaves neither radio selected.
                builder.OpenComponent<InputRadioGroup<bool?>>(49);
                builder.AddAttribute(50, "Name", "HasBrackets");
                builder.AddAttribute(51, "Value", SettingsHelper.Settings.HasBrackets);
                builder.AddAttribute(52, "ValueChanged", EventCallback.Factory.Create<bool?>(this, value => SettingsHelper.Settings.HasBrackets = value));
                builder.AddAttribute(53, "ValueExpression", (Expression<Func<bool?>>)(() => SettingsHelper.Settings.HasBrackets));
                builder.AddAttribute(54, "ChildContent", (RenderFragment)(radios =>
                {
                    this.RenderRadioOption(radios, 0, "form-check-label ms-3", "HasBrackets_FALSE", false, "HasBrackets_false");
                    this.RenderRadioOption(radios, 1, "form-check-label", "HasBrackets_TRUE", true, "HasBrackets_true");
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.OpenElement(55, "div");
                builder.AddAttribute(56, "class", "w-100 d-flex justify-content-around");
                this.RenderSelect(builder, 57, "form-select unifiedtext  ms-3", null, null,
                    SettingsHelper.Settings.Brackets,
                    value => SettingsHelper.Settings.Brackets = value,
                    () => SettingsHelper.Settings.Brackets,
                    options =>
                    {
                        if (ViewConstants.Brackets != null)
                        {
                            foreach (SelectListItem bracket in ViewConstants.Brackets)
                            {
                                options.OpenElement(0, "option");
                                options.AddAttribute(1, "value", bracket.Value);
                                // Bracket display text is added as MarkupString, so it is inserted
                                // as raw HTML rather than encoded text.
                                options.AddContent(2, new MarkupString(bracket.Display));
                                options.CloseElement();
                            }
                        }
                    });
                this.RenderColorDropDown(builder, 58, SettingsHelper.Settings.BracketsColor,
                    value => SettingsHelper.Settings.BracketsColor = value);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();

            builder.OpenElement(59, "div");
            builder.AddAttribute(60, "class", "setting-group container-fluid");
            this.RenderLabel(builder, 61, "h6 pt-2 title col-12 form-label", "AttributionOptions", false);
            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "d-flex align-items-baseline justify-content-start mb-2");
            this.RenderLabel(builder, 64, "form-label", "AttributionType", true);
            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "control-container w-100 d-flex justify-content-around");
            this.RenderRadioGroup(builder, 67, "AttributionType", ViewConstants.AttributionTypes, "attributiontype", "AttributionType_",
                SettingsHelper.Settings.AttributionType,
                value => SettingsHelper.Settings.AttributionType = value,
                () => SettingsHelper.Settings.AttributionType);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "d-flex align-items-baseline justify-content-start mb-2");
            this.RenderLabel(builder, 70, "form-label", "AttributionFont", true);
            // The current font name is also passed as the select's title attribute, so hovering
            // shows the full name even when the 15vw width cuts it off.
            this.RenderSelect(builder, 71, "form-select ms-3", "max-width:15vw;", SettingsHelper.Settings.AttributionFont,
                SettingsHelper.Settings.AttributionFont,
                value => SettingsHelper.Settings.AttributionFont = value,
                () => SettingsHelper.Settings.AttributionFont,
                options =>
                {
                    if (this.ArabicFonts != null)
                    {
                        foreach (string font in this.ArabicFonts)
                        {
                            options.OpenElement(0, "option");
                            options.AddAttribute(1, "value", font);
                            options.AddContent(2, font);
                            options.CloseElement();
                        }
                    }
                });
            this.RenderLabel(builder, 72, "form-label", "AttributionFontSize", true);
            this.RenderSizeStepper(builder, 73, "AttributionFontSize",
                () => SettingsHelper.Settings.AttributionFontSize,
                value => SettingsHelper.Settings.AttributionFontSize = value);
            builder.CloseElement();

            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "d-flex align-items-baseline justify-content-start mb-2");
            this.RenderLabel(builder, 76, "form-label", "AttributionColor", false);
            this.RenderColorDropDown(builder, 77, SettingsHelper.Settings.AttributionColor,
                value => SettingsHelper.Settings.AttributionColor = value);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(78, "div");
            builder.AddAttribute(79, "class", "setting-group container-fluid");
            this.RenderLabel(builder, 80, "h6 pt-2 title col-12 form-label", "Additions", false);
            builder.OpenElement(81, "div");
            builder.AddAttribute(82, "class", "control-container mb-2 d-flex justify-content-around");
            // Each check box id also serves as its resource key and as the label's for target, so
            // "HasBasmala" must exist in the resources.
            this.RenderCheckBox(builder, 83, "HasBasmala", SettingsHelper.Settings.HasBasmala,
                value => SettingsHelper.Settings.HasBasmala = value,
                () => SettingsHelper.Settings.HasBasmala);
            this.RenderCheckBox(builder, 84, "HasIsteaza", SettingsHelper.Settings.HasIsteaza,
                value => SettingsHelper.Settings.HasIsteaza = value,
                () => SettingsHelper.Settings.HasIsteaza);
            this.RenderCheckBox(builder, 85, "HasQal", SettingsHelper.Settings.HasQal,
                value => SettingsHelper.Settings.HasQal = value,
                () => SettingsHelper.Settings.HasQal);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Save runs SaveSettings. Cancel only closes the dialog through Bootstrap's
        /// data-bs-dismiss attribute and never calls SaveSettings. Values the bound inputs have
        /// already written to SettingsHelper.Settings stay in that object.
        /// </summary>
        private void RenderFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", "btn btn-primary");
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(this.SaveSettings)));
            builder.AddContent(4, (string)this.Locale["Save"]);
            builder.CloseElement();
            // A literal space between the two buttons, matching the whitespace a markup template
            // would produce.
            builder.AddMarkupContent(5, " ");
            builder.OpenElement(6, "button");
            builder.AddAttribute(7, "type", "button");
            builder.AddAttribute(8, "class", "btn btn-secondary");
            builder.AddAttribute(9, "data-bs-dismiss", "modal");
            builder.AddContent(10, (string)this.Locale["Cancel"]);
            builder.CloseElement();
        }

        /// <summary>
        /// Region wrappers give each helper call its own sequence scope, so its inner numbers 0..n
        /// cannot collide with the caller's numbers and the differ can still match each call site
        /// by its outer sequence. withColon appends ":" as a separate text node after the localized
        /// text.
        /// </summary>
        private void RenderLabel(RenderTreeBuilder builder, int sequence, string cssClass, string key, bool withColon)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", cssClass);
            builder.AddContent(2, (string)this.Locale[key]);
            if (withColon)
            {
                builder.AddContent(3, ":");
            }

            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Shared builder for InputSelect&lt;string&gt;. The title and style attributes are added
        /// only when not null, so the element carries no empty attributes. ValueExpression is
        /// passed through because the input components require it to identify the bound field.
        /// </summary>
        private void RenderSelect(RenderTreeBuilder builder, int sequence, string cssClass, string style, string title, string value, Action<string> setter, Expression<Func<string>> valueExpression, RenderFragment options)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<InputSelect<string>>(0);
            if (title != null)
            {
                builder.AddAttribute(1, "title", title);
            }

            builder.AddAttribute(2, "class", cssClass);
            if (style != null)
            {
                builder.AddAttribute(3, "style", style);
            }

            builder.AddAttribute(4, "Value", value);
            builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<string>(this, setter));
            builder.AddAttribute(6, "ValueExpression", valueExpression);
            builder.AddAttribute(7, "ChildContent", options);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds one InputRadioGroup&lt;string&gt; whose radios come from the options sequence.
        /// Each option yields id = idPrefix + option and text key = textPrefix + option. For
        /// example, "copytype" and "CopyType_" with option "unicode" give the id "copytypeunicode"
        /// and the key "CopyType_unicode". A null options sequence would throw when the child
        /// content is rendered.
        /// </summary>
        private void RenderRadioGroup(RenderTreeBuilder builder, int sequence, string name, IEnumerable<string> options, string idPrefix, string textPrefix, string value, Action<string> setter, Expression<Func<string>> valueExpression)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<InputRadioGroup<string>>(0);
            builder.AddAttribute(1, "Name", name);
            builder.AddAttribute(2, "Value", value);
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, setter));
            builder.AddAttribute(4, "ValueExpression", valueExpression);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(radios =>
            {
                foreach (string option in options)
                {
                    // Every radio in the loop reuses sequence 0. That is acceptable because
                    // RenderRadioOption opens a region, and repeated sibling regions from one loop
                    // are matched in order.
                    this.RenderRadioOption(radios, 0, "form-check-label", idPrefix + option, option, textPrefix + option);
                }
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Generic so that both string groups and the bool? HasBrackets group can share it. T must
        /// match the enclosing InputRadioGroup's type for the radio to bind. Wrapping the input
        /// inside its label with matching for/id lets a click on the text select the radio.
        /// </summary>
        private void RenderRadioOption<T>(RenderTreeBuilder builder, int sequence, string cssClass, string id, T value, string textKey)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", cssClass);
            builder.AddAttribute(2, "for", id);
            builder.OpenComponent<InputRadio<T>>(3);
            builder.AddAttribute(4, "id", id);
            builder.AddAttribute(5, "Value", value);
            builder.AddAttribute(6, "class", "form-check-input");
            builder.CloseComponent();
            builder.AddMarkupContent(7, " ");
            builder.AddContent(8, (string)this.Locale[textKey]);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders "+" and "-" links around a text input for a nullable integer setting. Each click
        /// reads the current value through getSize, adds or subtracts one and writes it back, so 14
        /// becomes 15 or 13. Because the value is int?, a null size stays null after either click.
        /// No range is applied here, so 0 steps to -1. maxlength only limits typed input to two
        /// characters.
        /// </summary>
        private void RenderSizeStepper(RenderTreeBuilder builder, int sequence, string id, Func<int?> getSize, Action<int?> setSize)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "control-container d-flex justify-content-start w-auto");
            builder.OpenElement(2, "a");
            builder.AddAttribute(3, "class", "btn circlebutton");
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => setSize(getSize() + 1)));
            builder.AddContent(5, "+");
            builder.CloseElement();
            builder.OpenElement(6, "input");
            builder.AddAttribute(7, "class", "form-control frameless_input p-0");
            builder.AddAttribute(8, "style", "width:70px;");
            builder.AddAttribute(9, "maxlength", "2");
            builder.AddAttribute(10, "autocomplete", "off");
            builder.AddAttribute(11, "type", "text");
            builder.AddAttribute(12, "id", id);
            builder.AddAttribute(13, "value", BindConverter.FormatValue(getSize(), null));
            // CreateBinder converts the typed text into int? and passes it to setSize when the
            // input fires onchange. Text that cannot be parsed is not converted into a size.
            builder.AddAttribute(14, "onchange", EventCallback.Factory.CreateBinder(this, setSize, getSize(), null));
            // Tells the renderer that the onchange handler updates the "value" attribute, so the
            // browser's edited value and the rendered value stay in step, as @bind does.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.OpenElement(15, "a");
            builder.AddAttribute(16, "class", "btn circlebutton");
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => setSize(getSize() - 1)));
            builder.AddContent(18, "-");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Every color picker shares the ViewConstants.FontColors list and writes its choice
        /// through the given setter. Unlike the other helpers it passes no ValueExpression, since
        /// CustomDropDownComponent is given only Value and ValueChanged.
        /// </summary>
        private void RenderColorDropDown(RenderTreeBuilder builder, int sequence, string value, Action<string> setter)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<CustomDropDownComponent>(0);
            builder.AddAttribute(1, "DisplayOptionsItems", ViewConstants.FontColors);
            builder.AddAttribute(2, "Value", value);
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, setter));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Check box counterpart of RenderRadioOption: the id is used as the input id, as the
        /// label's for target and as the resource key of the visible text.
        /// </summary>
        private void RenderCheckBox(RenderTreeBuilder builder, int sequence, string id, bool value, Action<bool> setter, Expression<Func<bool>> valueExpression)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", "form-check-label");
            builder.AddAttribute(2, "for", id);
            builder.OpenComponent<InputCheckbox>(3);
            builder.AddAttribute(4, "id", id);
            builder.AddAttribute(5, "class", "form-check-input");
            builder.AddAttribute(6, "Value", value);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<bool>(this, setter));
            builder.AddAttribute(8, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.AddMarkupContent(9, " ");
            builder.AddContent(10, (string)this.Locale[id]);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The font list and settings are prepared here so that the first render already has data;
        /// if settings are already loaded they are reused rather than reloaded. The culture name
        /// recorded here is the baseline for the restart warning for this component's whole
        /// lifetime.
        /// </summary>
        protected override void OnInitialized()
        {
            this.ArabicFonts = this.FontHelper.ListFonts();
            if (SettingsHelper.Settings == null)
            {
                SettingsHelper.LoadSettings();
            }

            this.CurrentLanguage = CultureInfo.CurrentCulture.Name;
            this.StateHasChanged();
        }

        private bool SupportsArabic(string fontFace)
        {
            return true;
        }

        /// <summary>
        /// When MainClass is "maccatalyst", the copy type and bracket values that have no controls
        /// in that mode are set to fixed values first. The settings are then persisted and the
        /// selected language is applied. The modal is hidden even when no settings are loaded.
        /// </summary>
        private async Task SaveSettings()
        {
            if (SettingsHelper.Settings != null)
            {
                if (this.MainClass == "maccatalyst")
                {
                    SettingsHelper.Settings.CopyType = "unicode";
                    SettingsHelper.Settings.HasBrackets = false;
                }

                SettingsHelper.SaveSettings();
                LanguageHelper.SetCurrentLanguage(SettingsHelper.Settings.Language);
            }

            // Calls the page's JavaScript function hideBootStrapModal with the selector of the
            // element whose Id was set in BuildRenderTree; the task completes once the JS call
            // returns or fails.
            await this.JS.InvokeVoidAsync("hideBootStrapModal", "#Settings");
        }

        [Inject]
        private IJSRuntime JS { get; set; }

        /// <summary>
        /// Localizer for the NasherResources resource set. Every label, option text and button
        /// caption in this component is looked up through it by key.
        /// </summary>
        [Inject]
        private IStringLocalizer<NasherResources> Locale { get; set; }

        /// <summary>
        /// Platform switch that starts as "windows". The copy type and brackets sections render
        /// only for that value, and SaveSettings checks it against "maccatalyst".
        /// </summary>
        private string MainClass { get; set; } = "windows";
    }
}
