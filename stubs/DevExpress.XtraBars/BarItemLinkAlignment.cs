// Stand-in for DevExpress WinForms (DevExpress.XtraBars): which end of its bar an item sits at.
namespace DevExpress.XtraBars
{
    public enum BarItemLinkAlignment
    {
        Default,
        Left,
        Right,
    }
}
