// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the handler that picks a node's image.
namespace DevExpress.XtraTreeList
{
    public delegate void GetSelectImageEventHandler(object sender, GetSelectImageEventArgs e);
}
