// Stand-in for DevExpress WinForms (DevExpress.Utils): where dragged items go relative to the item under the mouse.
namespace DevExpress.Utils.DragDrop
{
    public enum InsertType
    {
        None,
        Before,
        After,
        AsChild,
    }
}
