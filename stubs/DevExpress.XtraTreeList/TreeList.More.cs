// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the tree list's selection (several nodes when its options allow; a ctrl-click adds
// or removes one), hit info, label editing of the tree column, node order (moves, sorting in code), its own node drag and drop, and tooltips.
namespace DevExpress.XtraTreeList
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraGrid;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;

    public partial class TreeList
    {
        private TreeListMultiSelection m_selection;
        private ToolTipController m_toolTipController;
        private int m_sorts;
        private TreeListNode m_dragged;

        public TreeListMultiSelection Selection
        {
            get
            {
                if (m_selection == null)
                {
                    m_selection = new TreeListMultiSelection();
                    m_selection.Changed += (sender, e) => SelectionChanged?.Invoke(this, EventArgs.Empty);
                }
                return m_selection;
            }
        }

        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsCustomization OptionsCustomization { get; } = new TreeListOptionsCustomization();
        public TreeListOptionsDragAndDrop OptionsDragAndDrop { get; } = new TreeListOptionsDragAndDrop();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public TreeListState State { get; private set; }
        public int TreeLevelWidth { get => Indent; set => Indent = value; }
        public int FixedLineWidth { get; set; }
        public int MinWidth { get; set; }

        public ToolTipController ToolTipController
        {
            get => m_toolTipController;
            set
            {
                m_toolTipController = value;
                value?.Attach(this);
            }
        }

        public new TreeListNode SelectedNode
        {
            get => base.SelectedNode as TreeListNode;
            set => base.SelectedNode = value;
        }

        public event EventHandler SelectionChanged;
        public event CancelEventHandler ShowingEditor;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event BeforeDragNodeEventHandler BeforeDragNode;
        public event BeforeDropNodeEventHandler BeforeDropNode;
        public event AfterDropNodeEventHandler AfterDropNode;
        public event CalcNodeDragImageIndexEventHandler CalcNodeDragImageIndex;
        public new event NodeEventHandler AfterExpand;
        public new event NodeEventHandler AfterCollapse;

        public void SelectNode(TreeListNode node)
        {
            if (!OptionsSelection.MultiSelect)
            {
                Selection.Clear();
            }
            Selection.Add(node);
            FocusedNode = node;
        }

        public void ClearSelection() => Selection.Clear();

        public void SetFocusedNode(TreeListNode node) => FocusedNode = node;

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            if (point.Y < 0)
            {
                return HeaderHitInfo(point);
            }
            var node = GetNodeAt(point) as TreeListNode;
            if (node == null)
            {
                return new TreeListHitInfo(null, null, HitInfoType.Empty);
            }
            IList<TreeListColumn> shown = Columns.Shown;
            int[] lefts = ColumnLefts(shown);
            int column = shown.Count == 0 ? -1 : Enumerable.Range(0, shown.Count).Last(i => i == 0 || point.X >= lefts[i]);
            Rectangle bounds = node.Bounds;
            HitInfoType type = column > 0 || point.X >= bounds.Left ? HitInfoType.Cell
                : point.X >= bounds.Left - (ImageList?.ImageSize.Width ?? 0) - 3 ? HitInfoType.SelectImage : HitInfoType.Button;
            return new TreeListHitInfo(node, column >= 0 ? shown[column] : null, type) { Bounds = column >= 0 ? CellBounds(node, shown[column]) : bounds };
        }

        /// <summary>Starts editing the focused node's tree-column text.</summary>
        public void ShowEditor()
        {
            var showing = new CancelEventArgs();
            ShowingEditor?.Invoke(this, showing);
            if (!showing.Cancel && FocusedNode != null && OptionsBehavior.Editable)
            {
                if (Columns.Shown.Count > 1)
                {
                    ShowCellEditor();
                    return;
                }
                // With only one column shown, this stub edits the node's text through the WinForms
                // tree view's label editing, unlike DevExpress, which opens an in-place editor in
                // the focused cell.
                LabelEdit = true;
                State = TreeListState.Editing;
                FocusedNode.BeginEdit();
            }
        }

        public void CancelCurrentEdit()
        {
            HideCellEditor(false);
            if (State == TreeListState.Editing)
            {
                FocusedNode?.EndEdit(true);
            }
        }

        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            State = TreeListState.Regular;
            LabelEdit = false;
            if (e.Label == null || !(e.Node is TreeListNode node))
            {
                return;
            }
            var validate = new BaseContainerValidateEditorEventArgs(e.Label);
            ValidatingEditor?.Invoke(this, validate);
            if (!validate.Valid)
            {
                e.CancelEdit = true;
                return;
            }
            TreeListColumn column = FocusedColumn ?? Columns.Shown.FirstOrDefault();
            if (column != null)
            {
                e.CancelEdit = true;
                node.SetValue(column, validate.Value);
            }
            RaiseCellValueChanged(new CellValueChangedEventArgs(column, node, validate.Value, true));
        }

        public int GetNodeIndex(TreeListNode node) => Siblings(node).OfType<TreeListNode>().ToList().IndexOf(node);

        /// <summary>Moves a node to a place among its siblings.</summary>
        public void SetNodeIndex(TreeListNode node, int index) => MoveNode(node, node.ParentNode, true, index);

        /// <summary>Moves a node (with its children) under another parent (null: the top level), at an index among the new siblings.</summary>
        public void MoveNode(TreeListNode node, TreeListNode destination, bool modifySource, int index)
        {
            bool focused = FocusedNode == node;
            node.Remove();
            TreeNodeCollection siblings = destination == null ? base.Nodes : ((TreeNode)destination).Nodes;
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), node);
            if (focused)
            {
                FocusedNode = node;
            }
        }

        public void DeleteNode(TreeListNode node)
        {
            Selection.Remove(node);
            node.Remove();
        }

        public TreeListNode[] FindNodes(Predicate<TreeListNode> match) => AllNodes(Nodes).Where(n => match(n)).ToArray();

        public void SetNodeCheckState(TreeListNode node, CheckState state) => node.CheckState = state;

        public void BeginSort()
        {
            m_sorts++;
            BeginUpdate();
        }

        /// <summary>Orders every node's children by the sorted column.</summary>
        public void EndSort()
        {
            if (--m_sorts == 0)
            {
                Sort(base.Nodes);
            }
            EndUpdate();
        }

        private void Sort(TreeNodeCollection nodes)
        {
            // Only the first sorted column orders the nodes in this stub; DevExpress also orders
            // nodes with equal values by the further sorted columns.
            TreeListColumn sorted = GetSortColumn(0);
            List<TreeListNode> items = nodes.OfType<TreeListNode>().ToList();
            if (sorted != null)
            {
                var ordered = new List<TreeListNode>();
                foreach (TreeListNode node in items)
                {
                    int at = ordered.FindIndex(o => sorted.SortOrder == SortOrder.Descending ? Compare(node, o, sorted) > 0 : Compare(node, o, sorted) < 0);
                    ordered.Insert(at < 0 ? ordered.Count : at, node);
                }
                if (!ordered.SequenceEqual(items))
                {
                    foreach (TreeListNode node in ordered)
                    {
                        bool expanded = node.IsExpanded;
                        node.Remove();
                        nodes.Add(node);
                        if (expanded)
                        {
                            node.Expand();
                        }
                    }
                }
            }
            foreach (TreeListNode node in items)
            {
                Sort(((TreeNode)node).Nodes);
            }
        }

        private int CustomCompare(TreeListNode node, TreeListNode other, TreeListColumn column)
        {
            var e = new CustomColumnSortEventArgs(node, other, column);
            CustomColumnSort(this, e);
            return e.Result;
        }

        private void UpdateSelection(TreeViewEventArgs e)
        {
            if (e.Node is TreeListNode node)
            {
                if (OptionsSelection.MultiSelect && (ModifierKeys & Keys.Control) != 0 && e.Action != TreeViewAction.Unknown)
                {
                    if (Selection.Contains(node)) Selection.Remove(node); else Selection.Add(node);
                }
                else if (!Selection.Contains(node) || Selection.Count > 1)
                {
                    Selection.Clear();
                    Selection.Add(node);
                }
            }
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            AfterExpand?.Invoke(this, new NodeEventArgs(e.Node as TreeListNode));
            RaiseNodeChanged(new NodeChangedEventArgs(e.Node as TreeListNode, NodeChangeTypeEnum.Expand));
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (OptionsDragAndDrop.DragNodesMode == DragNodesMode.None || !(e.Item is TreeListNode node))
            {
                return;
            }
            var before = new BeforeDragNodeEventArgs(node);
            BeforeDragNode?.Invoke(this, before);
            if (!before.CanDrag)
            {
                return;
            }
            CalcNodeDragImageIndex?.Invoke(this, new CalcNodeDragImageIndexEventArgs(node, node.ImageIndex));
            m_dragged = node;
            AllowDrop = true;
            State = TreeListState.NodeDragging;
            DoDragDrop(node, DragDropEffects.Move);
            State = TreeListState.Regular;
            m_dragged = null;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            if (m_dragged != null)
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>The dragged node goes under the node it is dropped on (at the top level when dropped on none).</summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            TreeListNode source = m_dragged;
            if (source == null)
            {
                return;
            }
            var target = GetNodeAt(PointToClient(new Point(e.X, e.Y))) as TreeListNode;
            if (target == source || (target != null && IsUnder(target, source)))
            {
                return;
            }
            var drop = new BeforeDropNodeEventArgs(source, target);
            BeforeDropNode?.Invoke(this, drop);
            if (!drop.Cancel)
            {
                MoveNode(source, target, true, int.MaxValue);
                AfterDropNode?.Invoke(this, new AfterDropNodeEventArgs(source));
            }
        }

        private static bool IsUnder(TreeListNode node, TreeListNode ancestor)
        {
            for (TreeNode parent = node.Parent; parent != null; parent = parent.Parent)
            {
                if (parent == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        private TreeNodeCollection Siblings(TreeListNode node) => node.Parent == null ? base.Nodes : node.Parent.Nodes;
    }
}
