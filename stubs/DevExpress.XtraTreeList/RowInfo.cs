// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): where a shown row is.
namespace DevExpress.XtraTreeList.ViewInfo
{
    using System.Drawing;

    public class RowInfo
    {
        public RowInfo(Rectangle bounds)
        {
            Bounds = bounds;
        }

        internal RowInfo(DevExpress.XtraTreeList.Nodes.TreeListNode node)
            : this(node.Bounds)
        {
            Node = node;
        }

        public Rectangle Bounds { get; }

        internal DevExpress.XtraTreeList.Nodes.TreeListNode Node { get; }

        public int VisibleIndex => Node?.TreeList?.GetVisibleIndexByNode(Node) ?? -1;

        /// <summary>The row's cells, one a shown column in their order.</summary>
        public System.Collections.Generic.List<CellInfo> Cells =>
            Node?.TreeList == null ? new System.Collections.Generic.List<CellInfo>() : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(Node.TreeList.VisibleColumns, column => new CellInfo(column, Node.TreeList.CellBounds(Node, column))));

        /// <summary>A cell of the row (null for a hidden column).</summary>
        public CellInfo this[DevExpress.XtraTreeList.Columns.TreeListColumn column] =>
            Node?.TreeList != null && column.Visible ? new CellInfo(Node.TreeList.CellBounds(Node, column)) : null;
    }
}
