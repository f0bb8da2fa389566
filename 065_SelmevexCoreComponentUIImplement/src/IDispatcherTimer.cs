using System;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// A timer that raises Tick on the UI thread once Interval has passed after Start, until Stop; the lists defer
    /// work to a later dispatcher pass with it, and tests put DispatcherTimerForTesting in its place.
    /// </summary>
    public interface IDispatcherTimer
    {
        TimeSpan Interval { get; set; }
        event EventHandler Tick;
        void Start();
        void Stop();
    }
}
