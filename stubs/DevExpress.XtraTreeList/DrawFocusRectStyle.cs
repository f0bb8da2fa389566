// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): how the focused cell or row is outlined.
namespace DevExpress.XtraTreeList
{
    public enum DrawFocusRectStyle
    {
        None,
        CellFocus,
        RowFocus,
    }
}
