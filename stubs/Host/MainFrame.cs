// Stand-in for the CAD host program: its main window (hidden), which add-ins' windows take as their owner by its
// handle; without a display there is none. The host's waits take the messages of its thread's windows.
namespace Host
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows.Forms;

    public static class MainFrame
    {
        /// <summary>The handle of a new main window, or 0 when no window can be made.</summary>
        public static int Create()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                return 0;
            }
            try
            {
                return new Form { Text = "Host", ShowInTaskbar = false }.Handle.ToInt32();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>Whether this thread has windows whose messages a wait takes: open forms, or the WinForms context that
        /// the main window gives it.</summary>
        public static bool HasWindows => Application.OpenForms.Count > 0 || SynchronizationContext.Current is WindowsFormsSynchronizationContext;

        /// <summary>Waits until done (false when the time runs out first). Where this thread has windows (the main window
        /// gives it a WinForms context) their messages are taken meanwhile, and with them the work posted to that context,
        /// such as an awaited call's continuation, as the host's UI thread does.</summary>
        public static bool Wait(Func<bool> done, TimeSpan timeout)
        {
            bool pump = HasWindows;
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed > timeout)
                {
                    return false;
                }
                if (pump)
                {
                    Application.DoEvents();
                }
                Thread.Sleep(20);
            }
            return true;
        }
    }
}
