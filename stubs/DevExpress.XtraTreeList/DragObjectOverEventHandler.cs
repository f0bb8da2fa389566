// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): handles a column dragged over the tree list.
namespace DevExpress.XtraTreeList
{
    public delegate void DragObjectOverEventHandler(object sender, DragObjectOverEventArgs e);
}
