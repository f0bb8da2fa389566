/*
 * Installs one kind of Windows hook on the calling thread only and raises HookInvoked for each
 * call of its procedure. The hook handle field keeps Install from hooking twice and Uninstall from
 * unhooking twice, and Dispose uninstalls. Install hooks the current thread's id, so it must run
 * on the thread to be watched.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.iLogic.Common.WinAPI
{
    /// <summary>
    /// A Windows hook on the current thread that raises HookInvoked for each call of its procedure.
    /// </summary>
    public class LocalWindowsHook : IDisposable
    {
        private delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);

        private readonly HookType m_hookType;
        private readonly HookProc m_hookProc;
        /// <summary>
        /// Zero while no hook is installed.
        /// </summary>
        private IntPtr m_hook;

        public LocalWindowsHook(HookType hookType)
        {
            m_hookType = hookType;
            // Kept in a field, so the delegate lives as long as the hook does.
            m_hookProc = CoreHookProc;
        }

        public event EventHandler<HookEventArgs> HookInvoked;

        public void Install()
        {
            if (m_hook == IntPtr.Zero)
            {
                // The module handle is zero because the procedure lives in this process and the
                // hook is bound to one thread. If the call fails it gives back zero, so Install
                // can be tried again.
                m_hook = SetWindowsHookEx((int)m_hookType, m_hookProc, IntPtr.Zero, GetCurrentThreadId());
            }
        }

        public void Uninstall()
        {
            if (m_hook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(m_hook);
                m_hook = IntPtr.Zero;
            }
        }

        public void Dispose()
        {
            Uninstall();
            GC.SuppressFinalize(this);
        }

        private IntPtr CoreHookProc(int code, IntPtr wParam, IntPtr lParam)
        {
            // A negative code must go straight on to the next hook, so handlers only see codes of
            // zero or more.
            if (code >= 0)
            {
                HookInvoked?.Invoke(this, new HookEventArgs(code, wParam, lParam));
            }
            // Every call is passed on, so other hooks on the thread still run, and their result
            // goes back to the system.
            return CallNextHookEx(m_hook, code, wParam, lParam);
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, int dwThreadId);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();
    }
}
