// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): whether the user drags nodes, and how they drop.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsDragAndDrop
    {
        public DragNodesMode DragNodesMode { get; set; }
        public DropNodesMode DropNodesMode { get; set; }
        public bool ExpandNodeOnDrag { get; set; } = true;
        public bool CanCloneNodesOnDrop { get; set; } = true;
    }
}
