/*
 * Window contract: an untyped ApplicationWindow object, setup methods, MAUI builder
 * initialisation, and moving to x, y coordinates.
 */
namespace Al_Bratanor_Nashr.Helpers.Interfaces;

public interface IWindowHelper
{
    public object ApplicationWindow { get; set; }

    void Init();

    void MoveWindow(int x, int y);

    void InitWindow(Microsoft.Maui.Hosting.MauiAppBuilder builder);
}
