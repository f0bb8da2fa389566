// Stand-in for DevExpress WinForms (DevExpress.Utils): what a drop does.
namespace DevExpress.Utils.DragDrop
{
    public enum DragDropActions
    {
        None = 0,
        Copy = 1,
        Move = 2,
    }
}
