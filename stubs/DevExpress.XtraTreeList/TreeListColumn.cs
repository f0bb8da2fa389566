// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a column of a tree list: its caption, field, place, width, sorting, cell appearance and editor.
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
        public SortOrder SortOrder { get; set; }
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
                m_visible = value;
                if (value && m_visibleIndex < 0)
                {
                    m_visibleIndex = TreeList?.Columns.NextVisibleIndex ?? 0;
                }
                TreeList?.OnColumnsChanged();
            }
        }

        /// <summary>The column's place among the shown ones (the first is the tree column); below 0 hides it.</summary>
        public int VisibleIndex
        {
            get => m_visible ? m_visibleIndex : -1;
            set
            {
                m_visibleIndex = value;
                m_visible = value >= 0;
                TreeList?.OnColumnsChanged();
            }
        }

        public int Width
        {
            get => m_width;
            set { m_width = value; TreeList?.OnColumnsChanged(); }
        }
    }
}
