/*
 * Wraps user32 window calls. SetWindowOwner sets a window's owner through the parent slot of the
 * window longs, using the call that matches the process's pointer size. IsKeyboardMessage tests
 * whether a message number is a keyboard message, and IsDialogMessage is exposed so callers can
 * give a message to dialog keyboard handling.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// Window helpers over user32.
    /// </summary>
    public static class WinAPI
    {
        private const int GWL_HWNDPARENT = -8;
        private const int WM_KEYFIRST = 0x0100;
        private const int WM_KEYLAST = 0x0109;

        /// <summary>
        /// Makes owner the owner window of a top-level window (it stays above it and minimizes with it).
        /// </summary>
        public static void SetWindowOwner(IntPtr hWnd, IntPtr owner)
        {
            // An 8-byte IntPtr means a 64-bit process, which uses SetWindowLongPtr. A 32-bit
            // process uses SetWindowLong, with the handle narrowed to an int.
            if (IntPtr.Size == 8)
            {
                NativeMethods.SetWindowLongPtr(hWnd, GWL_HWNDPARENT, owner);
            }
            else
            {
                NativeMethods.SetWindowLong(hWnd, GWL_HWNDPARENT, owner.ToInt32());
            }
        }

        public static bool IsKeyboardMessage(int message)
        {
            // The test is inclusive at both ends. For example, 0x0100 and 0x0109 are true, and
            // 0x0200 is false.
            return message >= WM_KEYFIRST && message <= WM_KEYLAST;
        }

        public static class NativeMethods
        {
            [DllImport("user32.dll")]
            public static extern bool IsDialogMessage(IntPtr hDlg, ref MSG lpMsg);

            [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
            internal static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

            [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
            internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        }
    }
}
