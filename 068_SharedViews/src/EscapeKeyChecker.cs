/*
 * Watches for the Escape key for about three seconds and records a press in a one-byte
 * shared-memory block named by the given guid. The constructor opens the memory and starts a 100
 * ms timer. Each tick lowers the remaining time and, on a press, writes 0xFF to byte 0. Callers
 * poll IsTerminatedByEscapeKey and HasRemainingTime, then call Dispose to stop the timer and close
 * the memory.
 */
using System;
using System.Timers;
using AddinNETFramework;
using AddinNETFramework.Web;

namespace SharedViews
{
    class EscapeKeyChecker : IDisposable
    {
        private Timer? m_Timer;
        /// <summary>
        /// Starts at 3000 and drops by the 100 ms interval on each tick, reaching 0 after 30 ticks;
        /// the timer keeps firing after that until disposal.
        /// </summary>
        private double m_RemainingTime;

        private InterProcessCommunicationSharedMemory? m_ipc;

        public EscapeKeyChecker(string guid)
        {
            beginTimer_CheckingEscapeKey(guid);
        }

        private void beginTimer_CheckingEscapeKey(string guid)
        {
            m_ipc = new InterProcessCommunicationSharedMemory();
            // Timer ticks run on thread-pool threads, so every access to m_ipc takes this lock.
            lock (m_ipc)
            {
                m_ipc.InitializeSharedMemory(guid, 1); // init to get escape status from javascript
            }

            DPI.EscapePressed(); // reset UI server escape flags
            m_RemainingTime = 3000; // interval and remaining tick of 3 seconds
            m_Timer = new Timer();
            m_Timer.Elapsed += new ElapsedEventHandler(checkEscapeKey);
            m_Timer.Interval = 100;
            m_Timer.AutoReset = true;
            m_Timer.Enabled = true;
            m_Timer.Start();
        }

        private void endTimer_CheckingEscapeKey()
        {
            if (m_Timer != null)
            {
                m_Timer.Stop();
                m_Timer.Dispose();
                m_Timer = null;
                m_RemainingTime = 0;
            }

            if (m_ipc != null)
            {
                lock(m_ipc)
                {
                    m_ipc.CloseSharedMemory();
                    m_ipc = null;
                }
            }
        }

        private void checkEscapeKey(Object? source, ElapsedEventArgs? e)
        {
            // Ticks that arrive after disposal find the fields null and do nothing.
            if (m_Timer == null || m_ipc == null) return;

            m_RemainingTime -= m_Timer.Interval;
            if (DPI.EscapePressed())
            {
                Byte[] escapePressed = { 0xFF }; // Hex representation of -1
                lock(m_ipc)
                {
                    m_ipc.Write(escapePressed, 0, 1);
                }
            }
        }

        public bool IsTerminatedByEscapeKey()
        {
            if (m_Timer == null || m_ipc == null) return false;

            Byte[] escapePressed = new Byte[1];

            lock(m_ipc)
            {
                // A return of 0 means the byte was read; any error code counts as not pressed.
                if (m_ipc.Read(ref escapePressed, 0, 1) == 0)
                    return escapePressed[0] == 0xFF;
                else
                    return false; // skip error
            }
        }

        public bool HasRemainingTime()
        {
            return m_RemainingTime > 0;
        }

        public int GetRemainingTime()
        {
            return (int)m_RemainingTime;
        }

        #region IDisposable pattern
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose, or the finalizer after Dispose, do nothing.
            if (!disposedValue)
            {
                endTimer_CheckingEscapeKey();
                disposedValue = true;
            }
        }

        ~EscapeKeyChecker()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
