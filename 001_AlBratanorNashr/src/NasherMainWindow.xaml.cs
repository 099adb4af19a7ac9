/*
 * Main window that takes its title from the localized resources and mirrors its layout when the
 * current culture name starts with "ar".
 */
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.Extensions.Localization;

namespace Al_Bratanor_Nashr;

public partial class NasherMainWindow : Window
{
    private readonly IStringLocalizer<NasherResources> _localizer;

    public NasherMainWindow(IStringLocalizer<NasherResources> localizer)
    {
        InitializeComponent();

        _localizer = localizer;
        // The title is looked up once here, by key, using the culture that is current when the
        // window is constructed.
        Title = _localizer["ApplicationTitle"];
        // Mirror entire window layout including TitleBar for Arabic
        FlowDirection = MainTitleBar.FlowDirection =
            System.Globalization.CultureInfo.CurrentCulture.Name.StartsWith("ar")
                ? FlowDirection.RightToLeft
                : FlowDirection.LeftToRight;
    }

}
