// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the tooltip of a cell: the node, the column and what it shows.
namespace DevExpress.XtraTreeList.ViewInfo
{
    using DevExpress.Utils;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;

    public class TreeListCellToolTipInfo
    {
        public TreeListCellToolTipInfo(TreeListNode node, TreeListColumn column, object obj)
        {
            Node = node;
            Column = column;
            Object = obj;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public object Object { get; }
    }
}
