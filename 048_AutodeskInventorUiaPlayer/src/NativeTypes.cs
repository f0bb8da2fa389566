/*
 * Declares plain data types for native interop and window lookup. RECT and SYSTEMTIME copy Win32
 * structures field for field and rely on the sequential layout C# gives structs by default.
 * WindowClassName lists control kinds.
 */
using System;
using Autodesk.UiaSupport;
using UIAutomationClient;

namespace Autodesk.Inventor.UiaPlayer
{
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    public struct SYSTEMTIME
    {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;
    }

    public enum WindowClassName
    {
        Button,
        ComboBox,
        Edit,
        ListBox,
        MDIClient,
        ScrollBar,
        Static,
        IconTitle,
        Dialog,
        Menu,
        DesktopWindow,
        ListView,
        Header,
        TabCtrl,
        Slider,
        SpinButtonCtrl,
        TreeView,
        DateTime,
        UnDetermined,
        Window
    }

    /// <summary>
    /// Numbering starts at 1, so default(RVECPosition), which is 0, matches no named member.
    /// </summary>
    internal enum RVECPosition
    {
        PropertyPanel = 1, // an undocked platform
        HUD = 2,
        FloatingRVEC = 3
    }
}
