// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): where a dragged node may be dropped: as a child (standard) or also between nodes (advanced).
namespace DevExpress.XtraTreeList
{
    public enum DropNodesMode
    {
        Default,
        Standard,
        Advanced,
    }
}
