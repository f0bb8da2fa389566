// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): draws a node's images.
namespace DevExpress.XtraTreeList
{
    public delegate void CustomDrawNodeImagesEventHandler(object sender, CustomDrawNodeImagesEventArgs e);
}
