using System;
using System.Runtime.InteropServices;

namespace Autodesk.iLogic.Codeblocks
{
    /// <summary>
    /// The Windows calls of the editor's panel: its browser's parent and window styles, and where the keyboard
    /// focus is.
    /// </summary>
    internal static class NativeMethods
    {
        [Flags]
        internal enum WindowStyles
        {
            WS_TABSTOP = 0x00010000,
            WS_CLIPSIBLINGS = 0x04000000,
            WS_VISIBLE = 0x10000000,
            WS_CHILD = 0x40000000,
        }

        [DllImport("user32.dll")]
        internal static extern IntPtr GetDesktopWindow();

        [DllImport("user32.dll")]
        internal static extern IntPtr GetFocus();

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);
    }
}
