// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the shown rows, by node (null for a node not shown).
namespace DevExpress.XtraTreeList.ViewInfo
{
    using DevExpress.XtraTreeList.Nodes;

    public class RowsInfo
    {
        public RowInfo this[TreeListNode node] => node != null && node.TreeView != null && node.IsVisible ? new RowInfo(node) : null;
    }
}
