/*
 * Carries the code and the two parameters that a hook procedure received, unchanged, to
 * HookInvoked handlers. What wParam and lParam mean depends on the hook kind.
 */
using System;

namespace Autodesk.iLogic.Common.WinAPI
{
    /// <summary>
    /// What a hook procedure was called with.
    /// </summary>
    public class HookEventArgs : EventArgs
    {
        public HookEventArgs(int hookCode, IntPtr wParam, IntPtr lParam)
        {
            HookCode = hookCode;
            this.wParam = wParam;
            this.lParam = lParam;
        }

        public int HookCode { get; private set; }
        public IntPtr wParam { get; private set; }
        public IntPtr lParam { get; private set; }
    }
}
