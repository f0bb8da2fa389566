// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the handler of a node about to be dragged.
namespace DevExpress.XtraTreeList
{
    public delegate void BeforeDragNodeEventHandler(object sender, BeforeDragNodeEventArgs e);
}
