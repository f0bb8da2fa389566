using System.Windows;
using System.Windows.Interop;

namespace Autodesk.Inventor.Prompter
{
    /// <summary>
    /// The window frame of a prompter, as a native message box has it: no icon in the caption and
    /// a close box that follows the Cancel response.
    /// </summary>
    internal static class NativeHelper
    {
        private const int  GWL_EXSTYLE = -20;
        private const int  WS_EX_DLGMODALFRAME = 0x0001;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOZORDER = 0x0004;
        private const uint SWP_FRAMECHANGED = 0x0020;
        private const uint WM_SETICON = 0x0080;
        private const uint SC_CLOSE = 0xF060;
        private const uint MF_BYCOMMAND = 0x0000;

        public static void InitializePrompterWindow(WindowInteropHelper helper)
        {
            IntPtr hwnd = helper.Handle;
            int exStyle = NativeMethods.GetWindowLong(hwnd, GWL_EXSTYLE);
            NativeMethods.SetWindowLong(hwnd, GWL_EXSTYLE, exStyle | WS_EX_DLGMODALFRAME);
            NativeMethods.SendMessage(hwnd, WM_SETICON, (IntPtr)0, IntPtr.Zero);
            NativeMethods.SendMessage(hwnd, WM_SETICON, (IntPtr)1, IntPtr.Zero);
            NativeMethods.SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
        }

        /// <summary>
        /// Removes the close command from the window menu, which greys the close box; reverting the
        /// menu brings it back.
        /// </summary>
        public static void EnableCloseBox(Window window, bool enable)
        {
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            if (enable)
            {
                NativeMethods.GetSystemMenu(hwnd, true);
            }
            else
            {
                NativeMethods.DeleteMenu(NativeMethods.GetSystemMenu(hwnd, false), SC_CLOSE, MF_BYCOMMAND);
            }
        }
    }
}
