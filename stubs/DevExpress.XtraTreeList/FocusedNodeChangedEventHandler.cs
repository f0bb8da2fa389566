// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the handler of a focused-node change.
namespace DevExpress.XtraTreeList
{
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
}
