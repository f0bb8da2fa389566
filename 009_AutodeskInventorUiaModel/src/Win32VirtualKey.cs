namespace Autodesk.Inventor.UiaModel;

/// <summary>
/// Win32 virtual-key codes. They are used by the WPF Automation Peer to add keypress and combo key input to Inventor UI Tabs and Commands.
/// </summary>
/// <remarks>
/// Code based on the 'WinUser.h' header.
/// Reference:
/// https://docs.microsoft.com/en-us/windows/win32/inputdev/virtual-key-codes?redirectedfrom=MSDN
/// </remarks>
public enum Win32VirtualKey : ulong
{
    /// <summary>
    /// The values must match the Windows virtual-key codes; the letter keys equal their uppercase
    /// ASCII codes, e.g. A = 0x41.
    /// </summary>
    VK_ESCAPE = 0x1B,
    VK_RETURN = 0x0D,
    VK_TAB = 0x09,
    VK_CONTROL = 0x11,
    VK_DELETE = 0x2E,
    VK_END = 0x23,
    VK_HOME = 0x24,
    VK_LEFT = 0x25,
    VK_UP = 0x26,
    VK_RIGHT = 0x27,
    VK_DOWN = 0x28,
    VK_A_KEY = 0x41,
    VK_C_KEY = 0x43,
    VK_V_KEY = 0x56,
    VK_F10_KEY = 0x79,
}
