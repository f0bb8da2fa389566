using System;
using System.Threading;
using System.Windows.Threading;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// The player's calls on the application's thread where it waits for them (mono's Dispatcher has no
    /// Invoke(Action), and its Invoke does not return).
    /// </summary>
    static class DispatcherInvoke
    {
        /// <summary>
        /// Runs the action on the dispatcher's thread and waits for it: at once when already on it, else
        /// handed to the dispatcher. An exception of the action is thrown here.
        /// </summary>
        public static void InvokeAndWait(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
            {
                action();
                return;
            }
            Exception failure = null;
            using (var done = new ManualResetEventSlim())
            {
                dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    try { action(); }
                    catch (Exception ex) { failure = ex; }
                    finally { done.Set(); }
                }));
                done.Wait();
            }
            if (failure != null)
                throw failure;
        }
    }
}
