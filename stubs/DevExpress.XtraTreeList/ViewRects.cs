// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the sizes of a tree list's parts.
namespace DevExpress.XtraTreeList.ViewInfo
{
    public class ViewRects
    {
        private readonly TreeList m_tree;

        internal ViewRects(TreeList tree)
        {
            m_tree = tree;
        }

        /// <summary>The width that the columns are shown in.</summary>
        public int ColumnPanelWidth => m_tree.ClientSize.Width;

        public int IndicatorWidth => m_tree.IndicatorWidth;
    }
}
