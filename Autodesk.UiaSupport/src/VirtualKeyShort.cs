namespace Autodesk.UiaSupport
{
    /// <summary>
    /// Windows virtual key codes, as the input helpers and the key-down flags take them.
    /// </summary>
    public enum VirtualKeyShort : short
    {
        LBUTTON = 0x01,
        SHIFT = 0x10,
        CONTROL = 0x11,
        MENU = 0x12,
        ESCAPE = 0x1B
    }
}
