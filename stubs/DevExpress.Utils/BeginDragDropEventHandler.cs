// Stand-in for DevExpress WinForms (DevExpress.Utils): the handler of a drag about to start.
namespace DevExpress.Utils.DragDrop
{
    public delegate void BeginDragDropEventHandler(object sender, BeginDragDropEventArgs e);
}
