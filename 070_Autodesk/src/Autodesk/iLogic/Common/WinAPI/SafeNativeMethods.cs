using System;
using System.Runtime.InteropServices;

namespace Autodesk.iLogic.Common.WinAPI
{
    public static class SafeNativeMethods
    {
        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, SW nCmdShow);
    }
}
