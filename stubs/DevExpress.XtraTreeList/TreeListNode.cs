// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a node of the tree list with a value per column (the tree column's is shown as its text), a check state and, in virtual mode, the data item it shows.
namespace DevExpress.XtraTreeList.Nodes
{
    using System;
    using System.Windows.Forms;
    using DevExpress.XtraTreeList.Columns;

    public partial class TreeListNode : TreeNode
    {
        private object[] m_values;
        private CheckState m_checkState;

        public TreeListNode(params object[] values)
            : base(values.Length > 0 ? Convert.ToString(values[0]) : "")
        {
            m_values = values;
        }

        public new TreeListNodes Nodes => new TreeListNodes(base.Nodes, this);

        public TreeListNode ParentNode => Parent as TreeListNode;

        public TreeList TreeList => TreeView as TreeList ?? Owner;

        /// <summary>The tree list that made the node, which gives its columns before the node is placed.</summary>
        internal TreeList Owner { get; set; }

        /// <summary>The virtual-mode data item that this node shows (null for an unbound node).</summary>
        public object DataItem { get; internal set; }

        public bool Expanded
        {
            get => IsExpanded;
            set { if (value) Expand(); else Collapse(); }
        }

        /// <summary>Gives the node an expand button before its children are loaded (its tree's BeforeExpand loads them).</summary>
        public bool HasChildren
        {
            get => Nodes.Count > 0 || IsPlaceholderParent;
            set
            {
                if (value && base.Nodes.Count == 0)
                {
                    base.Nodes.Add(new TreeNode());
                }
                else if (!value && IsPlaceholderParent)
                {
                    base.Nodes.Clear();
                }
            }
        }

        internal bool IsPlaceholderParent => base.Nodes.Count == 1 && !(base.Nodes[0] is TreeListNode);

        public int SelectImageIndex
        {
            get => SelectedImageIndex;
            set => SelectedImageIndex = value;
        }

        /// <summary>Set in code: no check events are raised (only the user's checks raise them).</summary>
        public CheckState CheckState
        {
            get => m_checkState;
            set
            {
                m_checkState = value;
                TreeList?.ShowCheckState(this);
            }
        }

        public new bool Checked
        {
            get => m_checkState == CheckState.Checked;
            set => CheckState = value ? CheckState.Checked : CheckState.Unchecked;
        }

        public object GetValue(TreeListColumn column) => column == null ? null : GetValue(column.AbsoluteIndex);

        public object GetValue(string fieldName) => GetValue(TreeList?.Columns[fieldName]);

        public object GetValue(int columnIndex)
        {
            TreeList tree = TreeList;
            if (DataItem is TreeList.IVirtualTreeListData data && tree != null && columnIndex < tree.Columns.Count)
            {
                var info = new VirtualTreeGetCellValueInfo(DataItem, tree.Columns[columnIndex]);
                data.VirtualTreeGetCellValue(info);
                return info.CellData;
            }
            return columnIndex >= 0 && columnIndex < m_values.Length ? m_values[columnIndex] : null;
        }

        /// <summary>Expands the node, and with expandChildren all below it.</summary>
        public void Expand(bool expandChildren)
        {
            if (expandChildren) ExpandAll(); else Expand();
        }

        public bool Focused => TreeList != null && TreeList.FocusedNode == this;

        public bool Selected
        {
            get => TreeList?.Selection.Contains(this) ?? false;
            set
            {
                if (value) TreeList?.Selection.Add(this); else TreeList?.Selection.Remove(this);
            }
        }

        public void SetValue(int columnIndex, object value) => SetValue(TreeList.Columns[columnIndex], value);

        public void SetValue(TreeListColumn column, object value)
        {
            if (DataItem is TreeList.IVirtualTreeListData data)
            {
                var info = new VirtualTreeSetCellValueInfo(GetValue(column), value, DataItem, column);
                data.VirtualTreeSetCellValue(info);
            }
            else
            {
                if (column.AbsoluteIndex >= m_values.Length)
                {
                    Array.Resize(ref m_values, column.AbsoluteIndex + 1);
                }
                m_values[column.AbsoluteIndex] = value;
            }
            TreeList?.RefreshNode(this);
        }

        public string GetDisplayText(int column) => Convert.ToString(GetValue(column));

        public string GetDisplayText(TreeListColumn column) => Convert.ToString(GetValue(column));

        /// <summary>A cell by column index, field name or column.</summary>
        public object this[object columnID]
        {
            get => columnID is int index ? GetValue(index) : columnID is TreeListColumn column ? GetValue(column) : GetValue((string)columnID);
            set
            {
                if (columnID is int index)
                    SetValue(index, value);
                else
                    SetValue(columnID as TreeListColumn ?? TreeList.Columns[(string)columnID], value);
            }
        }
    }
}
