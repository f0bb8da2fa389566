using System;

namespace win32
{
    /// <summary>
    /// Called for each window that EnumWindows or EnumChildWindows finds; false stops the enumeration.
    /// </summary>
    public delegate bool Win32Callback(IntPtr hwnd, IntPtr lParam);
}
