// Stand-in for DevExpress WinForms (DevExpress.Utils): the handler of a finished drag.
namespace DevExpress.Utils.DragDrop
{
    public delegate void EndDragDropEventHandler(object sender, EndDragDropEventArgs e);
}
