namespace Autodesk.Inventor.UiaModel;

/// <summary>
/// Win32 message enums. They are used by the WPF Automation Peer to add input to Inventor UI Tabs and Commands.
/// </summary>
/// <remarks>
/// Code based on the 'WinUser.h' header.
/// References:
/// https://msdn.microsoft.com/en-us/library/dd375731(v=vs.85).aspx
/// https://docs.microsoft.com/en-us/windows/win32/inputdev/about-keyboard-input
/// https://docs.microsoft.com/en-us/windows/win32/inputdev/wm-activateapp
/// https://docs.microsoft.com/en-us/windows/win32/inputdev/wm-keydown
/// https://docs.visual-basic.it/winapi/wm_nchittest.htm
/// </remarks>
public enum Win32MessageEnum
{
    /// <summary>
    /// The values are the Windows message codes, so a changed number sends a different message.
    /// </summary>
    WM_MOUSEMOVE = 0x200,
    WM_LBUTTONDOWN = 0x201,
    WM_LBUTTONUP = 0x202,
    WM_LBUTTONDBLCLK = 0x203,
    /// <summary>
    /// The click members are not in the standard 0x200 mouse message range, so they are handled as
    /// separate values, not as down plus up.
    /// </summary>
    WM_LBUTTONCLICK = 0x465,
    WM_RBUTTONDOWN = 0x204,
    WM_RBUTTONUP = 0x205,
    WM_RBUTTONDBLCLK = 0x206,
    WM_RBUTTONCLICK = 0x466,
    WM_MBUTTONDOWN = 0x207,
    WM_MBUTTONUP = 0x208,
    WM_MBUTTONDBLCLK = 0x209,
    WM_MBUTTONCLICK = 0x467,
    WM_NCHITTEST = 0x0084,
    WM_KEYDOWN = 0x100,
    WM_KEYUP = 0x101,
    WM_SYSKEYDOWN = 0x104,
    WM_SYSKEYUP = 0x105,
    /// <summary>
    /// Unlike the members above, this value is not a Windows message code.
    /// </summary>
    KEYPRESS = 1
}
