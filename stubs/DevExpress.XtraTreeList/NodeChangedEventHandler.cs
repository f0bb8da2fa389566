// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the handler of a node change.
namespace DevExpress.XtraTreeList
{
    public delegate void NodeChangedEventHandler(object sender, NodeChangedEventArgs e);
}
