// Stand-in for DevExpress WinForms (DevExpress.XtraBars): where a dock panel sits (floating: in a window of its own).
namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle
    {
        Float,
        Top,
        Bottom,
        Left,
        Right,
        Fill,
    }
}
