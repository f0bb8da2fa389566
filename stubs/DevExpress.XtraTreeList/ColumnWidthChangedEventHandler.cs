// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): handles a column that the user resized.
namespace DevExpress.XtraTreeList
{
    public delegate void ColumnWidthChangedEventHandler(object sender, ColumnChangedEventArgs e);
}
