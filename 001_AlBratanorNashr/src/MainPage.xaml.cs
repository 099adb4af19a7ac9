/*
 * Code-behind whose InitializeComponent builds the controls declared in the page's XAML.
 */
namespace Al_Bratanor_Nashr;

public partial class MainPage : ContentPage
{
    public MainPage()
    {
        InitializeComponent();
    }
}
