using System;
using System.Runtime.InteropServices;

namespace iLogic
{
    /// <summary>
    /// Win32 GetParent: returns the parent or owner window handle, or IntPtr.Zero if there is none.
    /// </summary>
    internal static class User32Api
    {
        [DllImport("user32.dll")]
        internal static extern IntPtr GetParent(IntPtr hWnd);
    }
}
