// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the handler of a node event.
namespace DevExpress.XtraTreeList
{
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
}
