// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): whether nodes are dragged, one at a time or the selection.
namespace DevExpress.XtraTreeList
{
    public enum DragNodesMode
    {
        None,
        Single,
        Multiple,
    }
}
