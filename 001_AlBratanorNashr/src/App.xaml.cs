/*
 * Hands the app its injected window, gives it a MainPage, scales a 612 by 900 size and centres the
 * window on screen.
 */
namespace Al_Bratanor_Nashr;

public partial class App : Application
{
    public NasherMainWindow MainWindow { get; set; }

    public App(NasherMainWindow mainWindow)
    {
        InitializeComponent();
        MainWindow = mainWindow;
    }

    protected override Window CreateWindow(IActivationState? activationState)
    {
        MainWindow.Page = new MainPage();

        var scale = Helpers.Classes.ScaleHelper.CalculateScale(900);

        MainWindow.Width = 612 * scale;
        MainWindow.Height = 900 * scale;

        // This must come after the size is set, because the centring offset is computed from the
        // scaled width and height.
        var offset = Helpers.Classes.ScaleHelper.GetScreenCenterOffset(MainWindow.Width, MainWindow.Height);

        MainWindow.X = offset.X;
        MainWindow.Y = offset.Y;

        return MainWindow;
    }
}
