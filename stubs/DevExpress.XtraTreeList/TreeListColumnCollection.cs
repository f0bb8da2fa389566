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

        /// <summary>Adds a column; a shown one goes to its visible index among the shown ones.</summary>
        public void Add(TreeListColumn column)
        {
            column.TreeList = m_tree;
            m_columns.Add(column);
            if (column.Visible)
            {
                MoveTo(column, column.RawVisibleIndex);
            }
            m_tree.OnColumnsChanged();
        }

        /// <summary>A new hidden column at that place of the collection.</summary>
        public TreeListColumn Insert(int index)
        {
            var column = new TreeListColumn { TreeList = m_tree };
            m_columns.Insert(Math.Max(0, Math.Min(index, m_columns.Count)), column);
            m_tree.OnColumnsChanged();
            return column;
        }

        public void Remove(TreeListColumn column)
        {
            if (m_columns.Remove(column))
            {
                column.TreeList = null;
                m_tree.OnColumnsChanged();
            }
        }

        public void RemoveAt(int index) => Remove(m_columns[index]);

        public void Clear()
        {
            m_columns.ForEach(c => c.TreeList = null);
            m_columns.Clear();
            m_tree.OnColumnsChanged();
        }

        /// <summary>Puts a shown column at a place among the shown ones; those after it move along.</summary>
        internal void MoveTo(TreeListColumn column, int index)
        {
            List<TreeListColumn> shown = m_columns.Where(c => c.Visible && c != column).OrderBy(c => c.RawVisibleIndex).ToList();
            shown.Insert(Math.Max(0, Math.Min(index, shown.Count)), column);
            for (int i = 0; i < shown.Count; i++)
            {
                shown[i].RawVisibleIndex = i;
            }
        }

        /// <summary>A column stops sorting: those sorted after it move up.</summary>
        internal void DropSortIndex(TreeListColumn column)
        {
            foreach (TreeListColumn other in m_columns.Where(c => c != column && c.SortIndex > column.SortIndex && column.SortIndex >= 0))
            {
                other.SortIndex--;
            }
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
        public IList<TreeListColumn> Shown => m_columns.Where(c => c.Visible).OrderBy(c => c.RawVisibleIndex).ToList();

        internal int NextVisibleIndex => m_columns.Count(c => c.Visible);

        public IEnumerator<TreeListColumn> GetEnumerator() => m_columns.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
