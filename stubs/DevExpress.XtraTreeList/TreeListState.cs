// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): what the tree list is doing (editing, dragging).
namespace DevExpress.XtraTreeList
{
    public enum TreeListState
    {
        Regular,
        Editing,
        NodeDragging,
        Selection,
    }
}
