// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a column of a tree list: its caption, field, place, width, sorting, cell appearance and editor.
// Its visible index is its place among the shown columns: setting one moves the column there and the others after it along.
namespace DevExpress.XtraTreeList.Columns
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraTreeList.Data;

    public class TreeListColumn : Component
    {
        private bool m_visible;
        private int m_visibleIndex = -1;
        private int m_width = 75;

        public string Caption { get; set; } = "";
        public string FieldName { get; set; } = "";
        public string Name { get; set; } = "";
        public UnboundColumnType UnboundType { get; set; }
        private SortOrder m_sortOrder;

        /// <summary>Setting it sorts the tree list's nodes again (the sort index follows: the column is the last sorted one, or none).</summary>
        public SortOrder SortOrder
        {
            get => m_sortOrder;
            set
            {
                if (value == m_sortOrder)
                {
                    return;
                }
                if (value == SortOrder.None)
                {
                    TreeList?.Columns.DropSortIndex(this);
                    SortIndex = -1;
                }
                else if (m_sortOrder == SortOrder.None)
                {
                    SortIndex = TreeList?.SortedColumnCount ?? 0;
                }
                m_sortOrder = value;
                TreeList?.OnSortChanged();
            }
        }

        /// <summary>The column's place among the sorted columns (-1: not sorted).</summary>
        public int SortIndex { get; set; } = -1;

        /// <summary>The type of the column's values.</summary>
        public System.Type ColumnType =>
            UnboundType == UnboundColumnType.DateTime ? typeof(System.DateTime) : UnboundType == UnboundColumnType.Boolean ? typeof(bool)
            : UnboundType == UnboundColumnType.Integer ? typeof(int) : UnboundType == UnboundColumnType.Decimal ? typeof(decimal)
            : UnboundType == UnboundColumnType.String ? typeof(string) : typeof(object);

        public void BestFit() => TreeList?.BestFitColumn(this);

        /// <summary>The order of the column among the shown ones (its visible index as set, before the tree list places it).</summary>
        internal int RawVisibleIndex
        {
            get => m_visibleIndex;
            set => m_visibleIndex = value;
        }
        public ColumnSortMode SortMode { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public RepositoryItem ColumnEdit { get; set; }
        public object Tag { get; set; }

        public TreeList TreeList { get; internal set; }

        /// <summary>The column's index in its tree list's column collection.</summary>
        public int AbsoluteIndex => TreeList == null ? -1 : TreeList.Columns.IndexOf(this);

        public bool Visible
        {
            get => m_visible;
            set
            {
                if (value == m_visible)
                {
                    return;
                }
                if (value && m_visibleIndex < 0)
                {
                    m_visibleIndex = TreeList?.Columns.NextVisibleIndex ?? int.MaxValue;
                }
                Place(value, m_visibleIndex);
            }
        }

        /// <summary>The column's place among the shown ones (the first is the tree column); below 0 hides it.</summary>
        public int VisibleIndex
        {
            get => !m_visible ? -1 : TreeList == null ? m_visibleIndex : TreeList.Columns.Shown.IndexOf(this);
            set
            {
                if (value == VisibleIndex)
                {
                    return;
                }
                Place(value >= 0, value);
            }
        }

        private void Place(bool visible, int index)
        {
            m_visible = visible;
            m_visibleIndex = visible ? index : m_visibleIndex;
            if (TreeList != null)
            {
                if (visible)
                {
                    TreeList.Columns.MoveTo(this, index);
                }
                TreeList.OnColumnsChanged();
                TreeList.RaiseColumnChanged(this);
            }
        }

        public int Width
        {
            get => m_width;
            set { m_width = value; TreeList?.OnColumnsChanged(); }
        }
    }
}
