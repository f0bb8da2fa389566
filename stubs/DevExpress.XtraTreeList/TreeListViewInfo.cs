// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the computed layout of a tree list: its rows, cells and column headers
// (computed when asked).
namespace DevExpress.XtraTreeList.ViewInfo
{
    public class TreeListViewInfo
    {
        private readonly TreeList m_tree;

        public TreeListViewInfo()
        {
        }

        internal TreeListViewInfo(TreeList tree)
        {
            m_tree = tree;
            ColumnsInfo = new ColumnsInfo(tree);
            ViewRects = new ViewRects(tree);
        }

        public RowsInfo RowsInfo { get; } = new RowsInfo();
        public ColumnsInfo ColumnsInfo { get; }
        public ViewRects ViewRects { get; }

        /// <summary>The number of rows that the tree list shows at once.</summary>
        public int VisibleRowCount => m_tree == null ? 0 : m_tree.ClientSize.Height / System.Math.Max(1, m_tree.ItemHeight);

        public int ColumnPanelHeight => m_tree?.HeaderHeight ?? 0;

        /// <summary>The layout is computed when asked here: nothing to do.</summary>
        public void CalcViewInfo()
        {
        }
    }
}
