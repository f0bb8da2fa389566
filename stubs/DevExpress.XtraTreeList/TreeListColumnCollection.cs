// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the columns of a tree list, by index or field name.
namespace DevExpress.XtraTreeList.Columns
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> m_columns = new List<TreeListColumn>();
        private readonly TreeList m_tree;

        internal TreeListColumnCollection(TreeList tree)
        {
            m_tree = tree;
        }

        public int Count => m_columns.Count;

        public TreeListColumn this[int index] => m_columns[index];

        public TreeListColumn this[string fieldName] => m_columns.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.Ordinal));

        public TreeListColumn Add()
        {
            var column = new TreeListColumn();
            Add(column);
            return column;
        }

        public void Add(TreeListColumn column)
        {
            column.TreeList = m_tree;
            m_columns.Add(column);
            m_tree.OnColumnsChanged();
        }

        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn column in columns)
            {
                Add(column);
            }
        }

        public int IndexOf(TreeListColumn column) => m_columns.IndexOf(column);

        /// <summary>The shown columns in their order; the first is the tree column.</summary>
        public IList<TreeListColumn> Shown => m_columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();

        internal int NextVisibleIndex => m_columns.Count(c => c.Visible);

        public IEnumerator<TreeListColumn> GetEnumerator() => m_columns.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
