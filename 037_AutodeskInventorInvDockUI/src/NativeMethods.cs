/*
 * Declares the user32 calls used by the border windows: activating a window, finding a window's
 * root ancestor, and adding popup and tool-window style bits to a WPF window handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Inventor.InvDockUI
{
    class NativeMethods
    {
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern IntPtr SetActiveWindow(IntPtr hWnd);

        [DllImport("user32.dll", ExactSpelling = true)]
        internal static extern IntPtr GetAncestor(IntPtr hwnd, GetAncestorFlags flags);
        
        internal enum WindowsStyles : uint
        {
            WS_POPUP = 0x80000000,
        }

        internal enum WindowsStylesEx : uint
        {
            WS_EX_TOOLWINDOW = 0x00000080,
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetWindowLongPtr(IntPtr hWnd, GWL nIndex);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowLongPtr(IntPtr hWnd, GWL nIndex, IntPtr dwNewLong);

        internal enum GWL
        {
            GWL_STYLE = -16,
            GWL_EXSTYLE = -20,
        }

        /// <summary>
        /// The new bits are ORed into the existing styles, so other style bits are kept. WS_POPUP
        /// and WS_EX_TOOLWINDOW are added to the style and the extended style respectively. The
        /// value is read back from the window separately for each of the two indexes.
        /// </summary>
        internal static void ModifyBorderStyle(IntPtr hwnd)
        {
            IntPtr originValue = GetWindowLongPtr(hwnd, GWL.GWL_STYLE);
            IntPtr newValue = (IntPtr)((long)WindowsStyles.WS_POPUP | originValue.ToInt32());

            SetWindowLongPtr(hwnd, GWL.GWL_STYLE, newValue);

            originValue = GetWindowLongPtr(hwnd, GWL.GWL_EXSTYLE);
            newValue = (IntPtr)((long)WindowsStylesEx.WS_EX_TOOLWINDOW | originValue.ToInt32());
            SetWindowLongPtr(hwnd, GWL.GWL_EXSTYLE, newValue);
        }

        /// <summary>
        /// These values are the Win32 GA_PARENT, GA_ROOT and GA_ROOTOWNER constants.
        /// </summary>
        internal enum GetAncestorFlags
        {
            GetParent = 1,
            GetRoot = 2,
            GetRootOwner = 3
        }
    }
}
