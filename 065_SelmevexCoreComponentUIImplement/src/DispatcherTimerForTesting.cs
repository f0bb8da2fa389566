/*
 * IDispatcherTimer for tests: Start raises Tick once, immediately and on the caller's thread,
 * while Interval is only stored and Stop does nothing. Timer-driven code therefore runs
 * synchronously without waiting for the interval.
 */
using System;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public class DispatcherTimerForTesting : IDispatcherTimer
    {
        TimeSpan m_interval;

        public TimeSpan Interval
        {
            get
            {
                return m_interval;
            }

            set
            {
                m_interval = value;
            }
        }

        public event EventHandler Tick;

        public void Stop()
        {
        }

        public void Start()
        {
            if (this.Tick != null)
            {
                this.Tick(this, new EventArgs());
            }
        }
    }
}
