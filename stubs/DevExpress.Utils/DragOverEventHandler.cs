// Stand-in for DevExpress WinForms (DevExpress.Utils): the handler of a drag over a control.
namespace DevExpress.Utils.DragDrop
{
    public delegate void DragOverEventHandler(object sender, DragOverEventArgs e);
}
