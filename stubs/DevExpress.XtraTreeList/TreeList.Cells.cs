// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the tree list's columns and cells: unbound nodes with a value per column, virtual-mode data items,
// sorting by a column, check boxes with a third state, cell styles and check-box cells. The shown columns after the tree column are drawn right of it, in each row.
namespace DevExpress.XtraTreeList
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;

    public partial class TreeList : ISupportInitialize
    {
        private object m_dataSource;
        private bool m_showingCheck;
        private int m_unboundLoads;

        public TreeListColumnCollection Columns => m_columns ??= new TreeListColumnCollection(this);
        private TreeListColumnCollection m_columns;

        public new TreeListNodes Nodes => new TreeListNodes(base.Nodes, null, this);

        public TreeListNodesIterator NodesIterator => new TreeListNodesIterator(this);
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        /// <summary>
        /// The key field name defaults to an empty string in this stub, unlike DevExpress, where it
        /// defaults to "ID".
        /// </summary>
        public string KeyFieldName { get; set; } = "";
        public new BorderStyles BorderStyle { get; set; }

        public event CheckNodeEventHandler BeforeCheckNode;
        public event NodeEventHandler AfterCheckNode;
        public new event BeforeExpandEventHandler BeforeExpand;
        public event CompareNodeValuesEventHandler CompareNodeValues;
        public event GetSelectImageEventHandler GetSelectImage;
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;

        /// <summary>
        /// BeginInit has an empty body in this stub, unlike DevExpress, which holds back layout and
        /// column updates until EndInit. Here only EndInit acts: it refreshes the header, the draw
        /// mode, the check boxes and the text of every node.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
            OnColumnsChanged();
        }

        /// <summary>Adds a node with a value per column (an array) under parent (null: at the top), at its sorted place (at the end during an unbound load).</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parent)
        {
            var node = new TreeListNode(nodeData as object[] ?? new[] { nodeData }) { Owner = this };
            Insert(parent == null ? base.Nodes : ChildrenOf(parent), node);
            RefreshNode(node);
            return node;
        }

        public void BeginUnboundLoad()
        {
            m_unboundLoads++;
            BeginUpdate();
        }

        /// <summary>The nodes appended during the load take their sorted places now.</summary>
        public void EndUnboundLoad()
        {
            if (--m_unboundLoads == 0 && SortedColumnCount > 0)
            {
                Sort(base.Nodes);
            }
            EndUpdate();
        }

        public void UncheckAll()
        {
            foreach (TreeListNode node in AllNodes(Nodes))
            {
                node.CheckState = CheckState.Unchecked;
            }
        }

        public void ExpandAll() => base.ExpandAll();

        /// <summary>Virtual mode: the root data item (TreeList.IVirtualTreeListData), whose children are the top nodes.</summary>
        public object DataSource
        {
            get => m_dataSource;
            // Setting the data source loads the whole tree at once, recursing into each child that
            // is itself IVirtualTreeListData. In DevExpress virtual mode, the tree list asks for a
            // node's children only when they are needed.
            set
            {
                m_dataSource = value;
                BeginUpdate();
                try
                {
                    base.Nodes.Clear();
                    if (value is IVirtualTreeListData)
                    {
                        LoadChildren(value, base.Nodes);
                    }
                }
                finally
                {
                    EndUpdate();
                }
            }
        }

        /// <summary>Reads the cell values again (the data items may have changed them) and redraws.</summary>
        public void RefreshDataSource()
        {
            foreach (TreeListNode node in AllNodes(Nodes))
            {
                RefreshNode(node);
            }
            Invalidate();
        }

        /// <summary>An edited cell's value is handed to the node as soon as it is changed, so there is nothing left to post.</summary>
        public void PostEditor()
        {
        }

        internal void OnColumnsChanged()
        {
            UpdateHeader();
            bool drawn = Columns.Shown.Count > 1 || OptionsBehavior.AllowIndeterminateCheckState;
            DrawMode = drawn ? TreeViewDrawMode.OwnerDrawText : TreeViewDrawMode.Normal;
            CheckBoxes = OptionsView.ShowCheckBoxes;
            foreach (TreeListNode node in AllNodes(Nodes))
            {
                RefreshNode(node);
            }
            Invalidate();
        }

        /// <summary>Shows a node's tree-column value as its text and asks for its image.</summary>
        internal void RefreshNode(TreeListNode node)
        {
            TreeListColumn treeColumn = Columns.Shown.FirstOrDefault();
            if (treeColumn != null)
            {
                string text = node.GetDisplayText(treeColumn);
                if (node.Text != text)
                {
                    node.Text = text;
                }
            }
            if (GetSelectImage != null)
            {
                var e = new GetSelectImageEventArgs(node, node.SelectImageIndex);
                GetSelectImage(this, e);
                node.ImageIndex = node.SelectedImageIndex = e.NodeImageIndex;
            }
        }

        /// <summary>The native check box shows Checked; the third state is drawn over it.</summary>
        internal void ShowCheckState(TreeListNode node)
        {
            m_showingCheck = true;
            try
            {
                ((TreeNode)node).Checked = node.CheckState == CheckState.Checked;
            }
            finally
            {
                m_showingCheck = false;
            }
            if (node.IsVisible)
            {
                Invalidate(new Rectangle(0, node.Bounds.Top, ClientSize.Width, node.Bounds.Height));
            }
        }

        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCheck(e);
            if (m_showingCheck || e.Action == TreeViewAction.Unknown || !(e.Node is TreeListNode node))
            {
                return;
            }
            // The user's click: the tree list decides the new state, not the native box.
            e.Cancel = true;
            CheckState next = node.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
            var check = new CheckNodeEventArgs(node, node.CheckState, next);
            BeforeCheckNode?.Invoke(this, check);
            if (check.CanCheck)
            {
                node.CheckState = check.State;
                if (OptionsBehavior.AllowRecursiveNodeChecking)
                {
                    CheckRecursively(node);
                }
                AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
            }
            else
            {
                ShowCheckState(node);
            }
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            if (e.Node is TreeListNode node)
            {
                var expand = new BeforeExpandEventArgs(node);
                BeforeExpand?.Invoke(this, expand);
                if (node.IsPlaceholderParent)
                {
                    // The handler loaded nothing: the expand button goes.
                    ChildrenOf(node).Clear();
                }
                e.Cancel = !expand.CanExpand;
            }
            base.OnBeforeExpand(e);
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            if (!(e.Node is TreeListNode node) || e.Bounds.IsEmpty)
            {
                e.DrawDefault = true;
                base.OnDrawNode(e);
                return;
            }
            IList<TreeListColumn> shown = Columns.Shown;
            bool selected = (e.State & TreeNodeStates.Selected) != 0 && OptionsSelection.EnableAppearanceFocusedRow;
            DrawNodeImages(e.Graphics, node, e.Bounds);
            for (int i = 0; i < shown.Count; i++)
            {
                TreeListColumn column = shown[i];
                var appearance = new AppearanceObject { Font = Font };
                NodeCellStyle?.Invoke(this, new GetCustomNodeCellStyleEventArgs(node, column, appearance));
                Rectangle cell = CellBounds(node, column);
                cell = new Rectangle(i == 0 ? e.Bounds.X : cell.X, e.Bounds.Y, i == 0 ? cell.Right - e.Bounds.X : cell.Width, e.Bounds.Height);
                Color fore = selected && i == 0 ? SystemColors.HighlightText : ForeColor;
                if (selected && i == 0)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, new Rectangle(cell.X, cell.Y, TextRenderer.MeasureText(node.Text, appearance.Font).Width, cell.Height));
                }
                if (i > 0 && CellEdit(node, column) is RepositoryItemCheckEdit)
                {
                    ControlPaint.DrawCheckBox(e.Graphics, cell.X + 2, cell.Y + (cell.Height - 13) / 2, 13, 13,
                        true.Equals(node.GetValue(column)) ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                }
                else if (i > 0 && CellEdit(node, column) is RepositoryItem && column.ColumnEdit != null)
                {
                    // An empty editor: the cell shows nothing.
                }
                else
                {
                    string text = i == 0 ? node.Text : node.GetDisplayText(column);
                    if (CellEdit(node, column) is RepositoryItemImageComboBox images)
                    {
                        text = images.Items.GetItem(node.GetValue(column))?.Description ?? text;
                    }
                    DrawCell(e.Graphics, node, column, cell, appearance, text, fore);
                }
            }
            if (CheckBoxes && node.CheckState == CheckState.Indeterminate)
            {
                // The native box is drawn unchecked left of the image; the third state fills it.
                int imageWidth = ImageList?.ImageSize.Width + 3 ?? 0;
                var box = new Rectangle(e.Bounds.X - imageWidth - 13, e.Bounds.Y + (e.Bounds.Height - 7) / 2, 7, 7);
                e.Graphics.FillRectangle(SystemBrushes.ControlDarkDark, box);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Y < 0)
            {
                HeaderMouseDown(e);
                return;
            }
            if (!(GetNodeAt(e.Location) is TreeListNode node) || !OptionsBehavior.Editable)
            {
                return;
            }
            IList<TreeListColumn> shown = Columns.Shown;
            int[] lefts = ColumnLefts(shown);
            for (int i = shown.Count - 1; i > 0; i--)
            {
                if (e.X >= lefts[i])
                {
                    TreeListColumn column = shown[i];
                    if (column.OptionsColumn.AllowEdit && !column.OptionsColumn.ReadOnly && CellEdit(node, column) is RepositoryItemCheckEdit check)
                    {
                        node.SetValue(column, !true.Equals(node.GetValue(column)));
                        check.OnClick(this, e);
                    }
                    return;
                }
            }
        }

        /// <summary>The left edge of each shown column: the tree column takes what the others leave (without auto width, its own width).</summary>
        private int[] ColumnLefts(IList<TreeListColumn> shown)
        {
            var lefts = new int[shown.Count];
            int others = shown.Skip(1).Sum(c => c.Width);
            int left = Math.Max(shown.Count > 0 ? shown[0].Width : 0, OptionsView.AutoWidth ? ClientSize.Width - others : 0);
            for (int i = 1; i < shown.Count; i++)
            {
                lefts[i] = left;
                left += shown[i].Width;
            }
            return lefts;
        }

        private RepositoryItem CellEdit(TreeListNode node, TreeListColumn column)
        {
            var e = new GetCustomNodeCellEditEventArgs(node, column);
            CustomNodeCellEdit?.Invoke(this, e);
            return e.RepositoryItem;
        }

        private void LoadChildren(object data, TreeNodeCollection into)
        {
            var info = new VirtualTreeGetChildNodesInfo(data);
            ((IVirtualTreeListData)data).VirtualTreeGetChildNodes(info);
            foreach (object child in (IEnumerable)info.Children ?? Array.Empty<object>())
            {
                var node = new TreeListNode { DataItem = child, Owner = this };
                Insert(into, node);
                RefreshNode(node);
                if (child is IVirtualTreeListData)
                {
                    LoadChildren(child, ChildrenOf(node));
                }
            }
        }

        /// <summary>Puts a node among its siblings at the place that the sorted column gives (else last).</summary>
        private void Insert(TreeNodeCollection siblings, TreeListNode node)
        {
            // During an unbound load the nodes are appended; they are sorted when it ends.
            TreeListColumn sorted = m_unboundLoads > 0 ? null : GetSortColumn(0);
            if (siblings.Count == 1 && !(siblings[0] is TreeListNode))
            {
                siblings.Clear();
            }
            int index = siblings.Count;
            if (sorted != null)
            {
                var others = siblings.OfType<TreeListNode>().ToList();
                for (int i = 0; i < others.Count; i++)
                {
                    int order = Compare(node, others[i], sorted);
                    if (sorted.SortOrder == SortOrder.Descending ? order > 0 : order < 0)
                    {
                        index = i;
                        break;
                    }
                }
            }
            siblings.Insert(index, node);
        }

        private int Compare(TreeListNode node, TreeListNode other, TreeListColumn column)
        {
            if (column.SortMode == ColumnSortMode.Custom && CustomColumnSort != null)
            {
                return CustomCompare(node, other, column);
            }
            if (column.SortMode == ColumnSortMode.Custom && CompareNodeValues != null)
            {
                var e = new CompareNodeValuesEventArgs(node, other, column);
                CompareNodeValues(this, e);
                return e.Result;
            }
            return Comparer.Default.Compare(node.GetValue(column), other.GetValue(column));
        }

        private static TreeNodeCollection ChildrenOf(TreeNode node) => node.Nodes;

        private static void CheckRecursively(TreeListNode node)
        {
            foreach (TreeListNode child in AllNodes(node.Nodes))
            {
                child.CheckState = node.CheckState;
            }
            for (TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
            {
                var states = parent.Nodes.Select(n => n.CheckState).Distinct().ToList();
                parent.CheckState = states.Count == 1 ? states[0] : CheckState.Indeterminate;
            }
        }

        private static IEnumerable<TreeListNode> AllNodes(TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                yield return node;
                foreach (TreeListNode child in AllNodes(node.Nodes))
                {
                    yield return child;
                }
            }
        }
    }
}
