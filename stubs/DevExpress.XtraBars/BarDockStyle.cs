// Stand-in for DevExpress WinForms (DevExpress.XtraBars): where a bar is docked.
namespace DevExpress.XtraBars
{
    public enum BarDockStyle
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
    }
}
