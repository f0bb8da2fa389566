// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the handler of a node about to be dropped.
namespace DevExpress.XtraTreeList
{
    public delegate void BeforeDropNodeEventHandler(object sender, BeforeDropNodeEventArgs e);
}
