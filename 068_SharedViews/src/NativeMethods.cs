/*
 * Win32 window-style bit flags, combined with bitwise OR, and a user32 import that returns the
 * desktop window's handle.
 */
using System;
using System.Runtime.InteropServices;

namespace SharedViews
{
    internal static class NativeMethods
    {
        public static class WindowStyles
        {
            public const int WS_CHILD = 0x40000000;
            public const int WS_VISIBLE = 0x10000000;
            public const int WS_CLIPSIBLINGS = 0x04000000;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();
    }
}
