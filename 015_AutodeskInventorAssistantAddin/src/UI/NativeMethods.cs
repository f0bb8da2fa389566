/*
 * Wraps user32 calls that create and destroy the panel's host window. CreateChildWindow parents a
 * window of the given class to the desktop with only WS_CHILD style, so it is not visible, at
 * 100,100 sized 400 by 300.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Inventor.AssistantAddin.UI;

internal static class NativeMethods
{
    public const uint WS_CHILD = 0x40000000;

    [DllImport("user32.dll", EntryPoint = "CreateWindowEx", SetLastError = true)]
    public static extern nint CreateWindowEx(uint dwExStyle, string lpClassName, string lpWindowName, uint dwStyle, int x, int y, int nWidth, int nHeight, nint hWndParent, nint hMenu, nint hInstance, nint lpParam);

    [DllImport("user32.dll", EntryPoint = "GetDesktopWindow")]
    public static extern nint GetDesktopWindow();

    [DllImport("user32.dll", EntryPoint = "DestroyWindow")]
    public static extern bool DestroyWindow(nint hWnd);

    /// <summary>
    /// Creates a child window of the given window class under the desktop window.
    /// </summary>
    public static nint CreateChildWindow(string lpClassName)
    {
        nint desktopHandle = GetDesktopWindow();
        // A zero result means failure, which DockPanel.Create checks.
        return CreateWindowEx(0, lpClassName, "", WS_CHILD, 100, 100, 400, 300, desktopHandle, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
    }
}
