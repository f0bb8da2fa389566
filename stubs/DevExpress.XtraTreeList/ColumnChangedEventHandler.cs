// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): handles a changed column.
namespace DevExpress.XtraTreeList
{
    public delegate void ColumnChangedEventHandler(object sender, ColumnChangedEventArgs e);
}
