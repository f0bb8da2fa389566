// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the tree list's nodes by id and by shown place, the cells and column headers of
// its layout, nodes brought into view, cell values read and set by code, and the node-added event.
namespace DevExpress.XtraTreeList
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraTreeList.ViewInfo;

    public partial class TreeList
    {
        private int m_nextNodeId;

        public event NodeChangedEventHandler NodeChanged;

        public IList<TreeListColumn> VisibleColumns => Columns.Shown;

        /// <summary>The stand-in shows no bands.</summary>
        public TreeListBandCollection Bands { get; } = new TreeListBandCollection();

        /// <summary>The nodes that expanded parents show, in their order.</summary>
        public int VisibleNodesCount => VisibleNodes().Count;

        public TreeListNode GetNodeByVisibleIndex(int index)
        {
            List<TreeListNode> visible = VisibleNodes();
            return index >= 0 && index < visible.Count ? visible[index] : null;
        }

        public object GetRowCellValue(TreeListNode node, TreeListColumn column) => node?.GetValue(column);

        public TreeListNode FindNodeByID(int id) => AllNodes(Nodes).FirstOrDefault(node => node.Id == id);

        public void MakeNodeVisible(TreeListNode node) => node?.EnsureVisible();

        /// <summary>The shown columns all lie in the client area (right of the tree column): there is nothing to scroll.</summary>
        public void MakeColumnVisible(TreeListColumn column)
        {
        }

        public void SetRowCellValue(TreeListNode node, TreeListColumn column, object value)
        {
            node.SetValue(column, value);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(node, column, value));
        }

        /// <summary>A new node gets the next id of its tree list and is announced.</summary>
        private void OnNodeAdded(TreeListNode node)
        {
            node.Id = m_nextNodeId++;
            NodeChanged?.Invoke(this, new NodeChangedEventArgs(node));
        }

        /// <summary>The cells of a shown row, as OnDrawNode draws them.</summary>
        internal List<CellInfo> CellsOf(TreeListNode node)
        {
            IList<TreeListColumn> shown = Columns.Shown;
            int[] lefts = ColumnLefts(shown);
            Rectangle row = node.Bounds;
            var cells = new List<CellInfo>();
            for (int i = 0; i < shown.Count; i++)
            {
                int left = i == 0 ? row.X : lefts[i];
                int right = i + 1 < shown.Count ? lefts[i + 1] : ClientSize.Width;
                cells.Add(new CellInfo(shown[i], new Rectangle(left, row.Y, System.Math.Max(1, right - left), row.Height)));
            }
            return cells;
        }

        internal ColumnInfo ColumnInfoOf(TreeListColumn column)
        {
            IList<TreeListColumn> shown = Columns.Shown;
            int index = shown.IndexOf(column);
            if (index < 0)
            {
                return null;
            }
            int[] lefts = ColumnLefts(shown);
            int right = index + 1 < shown.Count ? lefts[index + 1] : ClientSize.Width;
            return new ColumnInfo(new Rectangle(lefts[index], 0, right - lefts[index], ViewInfo.ColumnPanelHeight));
        }
    }
}
