// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the handler that picks the image of a dragged node.
namespace DevExpress.XtraTreeList
{
    public delegate void CalcNodeDragImageIndexEventHandler(object sender, CalcNodeDragImageIndexEventArgs e);
}
