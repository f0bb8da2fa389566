/*
 * Adapts WPF's DispatcherTimer to IDispatcherTimer by implementing each interface member
 * explicitly and forwarding it to the base timer. Code that holds only the interface can run
 * against either this timer or DispatcherTimerForTesting.
 */
using System;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public class DispatcherTimerWrapper : System.Windows.Threading.DispatcherTimer, IDispatcherTimer
    {
        TimeSpan IDispatcherTimer.Interval 
        { 
            get 
            { 
                return base.Interval; 
            }
            set 
            { 
                base.Interval = value; 
            }
        }

        /// <summary>
        /// Handlers added through the interface subscribe to the real DispatcherTimer.Tick, which
        /// is raised on the timer's dispatcher thread once per interval after Start.
        /// </summary>
        event EventHandler IDispatcherTimer.Tick 
        {
            add
            { 
                base.Tick += value; 
            } 
            remove 
            { 
                base.Tick -= value; 
            } 
        }

        void IDispatcherTimer.Stop()
        {
            base.Stop();
        }

        void IDispatcherTimer.Start()
        {
            base.Start();
        }
    }
}
