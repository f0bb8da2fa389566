using System;
using System.ComponentModel;

namespace Autodesk.Inventor.TaskDialog
{
    /// <summary>
    /// Identifiers of the buttons that can be pressed in a task dialog
    /// </summary>
    public enum EButtonID
    {
        /// <summary>
        /// NONE is -1 rather than 0, so "no button" never collides with a real id. Push buttons
        /// start at 1000 and radio buttons at 2000, with ten slots each.
        /// </summary>
        NONE = -1,
        IDOK = 1,
        IDCANCEL = 2,
        IDABORT = 3,
        IDRETRY = 4,
        IDINGNORE = 5,
        IDYES = 6,
        IDNO = 7,
        IDCLOSE = 8,
        ID_PUSHBUTTON_0 = 1000,
        ID_PUSHBUTTON_1 = 1001,
        ID_PUSHBUTTON_2 = 1002,
        ID_PUSHBUTTON_3 = 1003,
        ID_PUSHBUTTON_4 = 1004,
        ID_PUSHBUTTON_5 = 1005,
        ID_PUSHBUTTON_6 = 1006,
        ID_PUSHBUTTON_7 = 1007,
        ID_PUSHBUTTON_8 = 1008,
        ID_PUSHBUTTON_9 = 1009,
        ID_RADIOBUTTON_0 = 2000,
        ID_RADIOBUTTON_1 = 2001,
        ID_RADIOBUTTON_2 = 2002,
        ID_RADIOBUTTON_3 = 2003,
        ID_RADIOBUTTON_4 = 2004,
        ID_RADIOBUTTON_5 = 2005,
        ID_RADIOBUTTON_6 = 2006,
        ID_RADIOBUTTON_7 = 2007,
        ID_RADIOBUTTON_8 = 2008,
        ID_RADIOBUTTON_9 = 2009,
    }

    /// <summary>
    /// Set of common buttons a task dialog can show
    /// </summary>
    [Flags]
    [TypeConverter(typeof(ECommonButtonTypeConverter))]
    public enum ECommonButton : uint
    {
        NONE = 0x00000000,
        OK = 0x00000001,
        YES = 0x00000002,
        NO = 0x00000004,
        CANCEL = 0x00000008,
        RETRY = 0x00000010,
        CLOSE = 0x00000020,
    }

    /// <summary>
    /// Standard icons a task dialog can show
    /// </summary>
    public enum ECommonIcon : ushort
    {
        NONE = 0,
        WARNING = 0xFFFF,
        ERROR = 0xFFFE,
        INFORMATION = 0xFFFD,
        SHIELD = 0xFFFC,
    }
}
