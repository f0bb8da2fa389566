// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the handler of a dropped node.
namespace DevExpress.XtraTreeList
{
    public delegate void AfterDropNodeEventHandler(object sender, AfterDropNodeEventArgs e);
}
