/*
 * Declares three user32 functions for P/Invoke: read and write a window's long value, and set
 * keyboard focus to a window handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.UIModel
{
    static class NativeMethods
    {
        /// <summary>
        /// SetLastError is set on GetWindowLongPtr and SetFocus only, so Marshal.GetLastWin32Error
        /// reports their failures but not those of SetWindowLongPtr.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, EntryPoint = "GetWindowLongPtr")]
        internal extern static uint GetWindowLongPtr(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        internal extern static int SetWindowLongPtr(IntPtr hWnd, int nIndex, UInt32 dwNewLong);

        [DllImport("user32.dll", SetLastError=true)]
        internal extern static IntPtr SetFocus(IntPtr hWnd);
    }
}
