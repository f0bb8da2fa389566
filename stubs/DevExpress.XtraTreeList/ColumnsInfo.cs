// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the headers of the shown columns, by column (null for a hidden one).
namespace DevExpress.XtraTreeList.ViewInfo
{
    using DevExpress.XtraTreeList.Columns;

    public class ColumnsInfo
    {
        private readonly TreeList m_tree;

        internal ColumnsInfo(TreeList tree)
        {
            m_tree = tree;
        }

        public ColumnInfo this[TreeListColumn column] => column != null && column.Visible && column.TreeList == m_tree ? new ColumnInfo(m_tree.HeaderBounds(column)) : null;
    }
}
