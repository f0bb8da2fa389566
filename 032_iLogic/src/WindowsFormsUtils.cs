/*
 * Brings a window to the foreground by its handle through user32 SetForegroundWindow, ignoring the
 * returned value.
 */
using System.Windows.Forms;

namespace iLogic;

public static class WindowsFormsUtils
{
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    internal extern static int SetForegroundWindow(nint hwnd);

    const int SW_SHOWNOACTIVATE = 4;
    const int SW_SHOW = 5;

    public static void SetForeground(nint hWnd)
    {
        _ = SetForegroundWindow(hWnd);
    }

}
