// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): handles a changed node.
namespace DevExpress.XtraTreeList
{
    public delegate void NodeChangedEventHandler(object sender, NodeChangedEventArgs e);
}
