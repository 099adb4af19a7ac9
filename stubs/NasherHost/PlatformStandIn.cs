// Stand-in for the Windows platform: starts the app as MAUI does, with a dispatcher of its own.
using Al_Bratanor_Nashr;

namespace NasherHost;

public static class PlatformStandIn
{
    /// <summary>
    /// Builds the app and asks it for its window, as the platform does at start.
    /// </summary>
    public static Window CreateWindow()
    {
        var mauiApp = MauiProgram.CreateMauiApp();
        DispatcherProvider.SetCurrent(new StandInDispatcherProvider());
        return (Window)mauiApp.Services.GetRequiredService<IApplication>().CreateWindow(null);
    }

    class StandInDispatcherProvider : IDispatcherProvider
    {
        public IDispatcher GetForCurrentThread() => new StandInDispatcher();
    }

    class StandInDispatcher : IDispatcher
    {
        public bool IsDispatchRequired => false;

        public bool Dispatch(Action action)
        {
            action();
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Task.Delay(delay).ContinueWith(_ => action());
            return true;
        }

        public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
    }
}
