// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): handles a change of the focused column.
namespace DevExpress.XtraTreeList
{
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);
}
