/*
 * Wraps Win32 window-style calls for HUD windows and adds a string extension that puts a path in
 * double quotes.
 */
using System;

namespace Autodesk.UIModel
{
    internal static class WIN32Helper
    {
        private const int GWL_STYLE = -16;
        private const int GWL_EXSTYLE = -20;
        private const uint WS_POPUP = 0x80000000;
        private const uint WS_SYSMENU = 0x00080000;
        private const uint WS_EX_NOACTIVATE = 0x08000000;
        private const uint WS_EX_TOOLWINDOW = 0x00000080;

        public static void AdjustHudWindowStyle(IntPtr hWnd)
        {
            // Only these bits change; every other style bit read from the window is written back
            // as it was. A tool window is left out of the taskbar and Alt+Tab.
            uint style = (NativeMethods.GetWindowLongPtr(hWnd, GWL_STYLE) | WS_POPUP) & ~WS_SYSMENU;
            NativeMethods.SetWindowLongPtr(hWnd, GWL_STYLE, style);
            uint exStyle = NativeMethods.GetWindowLongPtr(hWnd, GWL_EXSTYLE);
            exStyle |= WS_EX_TOOLWINDOW;
            NativeMethods.SetWindowLongPtr(hWnd, GWL_EXSTYLE, exStyle);
        }

        public static void DisableWindow(IntPtr hWnd, bool bDisable)
        {
            uint style = NativeMethods.GetWindowLongPtr(hWnd, GWL_STYLE);
            if (bDisable)
            {
                style |= WS_EX_NOACTIVATE;
            }
            else
            {
                style &= ~WS_EX_NOACTIVATE;
            }
            NativeMethods.SetWindowLongPtr(hWnd, GWL_STYLE, style);
        }

        /// <summary>
        /// An empty string is returned as is, and only the first character is checked, so C:\My
        /// File.txt becomes "C:\My File.txt" while a path already starting with a quote is left
        /// untouched.
        /// </summary>
        public static string QuoteFilePath(this string filePath)
        {
            if (filePath.Length > 0)
            {
                if (filePath[0] == '"')
                {
                    return filePath;
                }
                return "\"" + filePath + "\"";
            }
            return filePath;
        }
    }
}
