// Stand-in for DevExpress WinForms (DevExpress.XtraBars): where a bar may be docked (bars stay where they are docked here).
namespace DevExpress.XtraBars
{
    using System;

    [Flags]
    public enum BarCanDockStyle
    {
        None = 0,
        Floating = 1,
        Left = 2,
        Top = 4,
        Right = 8,
        Bottom = 16,
        Standalone = 32,
        All = 63,
    }
}
