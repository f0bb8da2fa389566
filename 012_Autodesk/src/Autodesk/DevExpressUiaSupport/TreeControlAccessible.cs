/*
 * Exposes a DevExpress TreeList or a WinForms TreeView to UI Automation, with one accessible
 * object per tree node. TreeControlAccessible keeps a dictionary from a node's path id, built by
 * TreeNodeAccessible.GetNodeId, to that node's TreeNodeAccessible. It fills the dictionary at
 * construction with the root nodes and every expanded descendant, and extends it when nodes expand
 * or a TreeList node changes. Control events become UIA property-changed and selection events,
 * though mouse, expand and collapse events are raised only while UIA recording is enabled.
 * TreeNodeAccessible answers the value, toggle and selection-item patterns by acting on the
 * wrapped node, and calls back into its parent TreeControlAccessible to register the children it
 * reveals by expanding.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using interop.UIAutomationCore;
using Autodesk.LorsaLio;
using Autodesk.UiaSupport;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using System.Linq;
using DevExpress.XtraEditors;
using LorsaLio.Uia;

namespace Autodesk.DevExpressUiaSupport
{
    public partial class TreeControlAccessible : ItemContainerAccessible
    {
        public TreeControlAccessible(Control owner, UiaAccessibleObjectBase parent)
            : base(owner, parent)
        {
            // The dictionary is keyed by the path string from GetNodeId, so two nodes at the same
            // place in the tree share one entry. It must exist before any handler or child scan
            // runs, which is why it is created first.
            _nodeIdAccesisbleDic = new Dictionary<string, TreeNodeAccessible>();

            // A TreeList owner gets eight event subscriptions, a TreeView owner gets only expand
            // and collapse, and any other owner gets none and keeps an empty dictionary.
            TreeList treeList = owner as TreeList;
            ITreeControl treeControl;

            if (treeList != null)
            {
                treeList.MouseUp += _OnMouseUpEvent;
                treeList.MouseDown += _OnMouseDownEvent;
                treeList.MouseDoubleClick += _OnMouseDoubleClick;
                treeList.NodeChanged += _NodeChangedEvent;
                treeList.AfterExpand += _OnUiaNodeExpendedEvent;
                treeList.AfterCollapse += _OnUiaNodeCollapsedEvent;
                treeList.CellValueChanged += _OnCellValueChangedEvent;
                treeList.SelectionChanged += _OnSelectionChangedEvent;
                // Browser-like mode and the selection snapshot are set only when the TreeList also
                // implements ITreeControl. Otherwise _isLikeBrowserTree keeps its default and the
                // selection handler does nothing.
                treeControl = treeList as ITreeControl;
                if (treeControl is ITreeControl)
                {
                    _isLikeBrowserTree = treeControl.LikeBrowserTree;
                    // This snapshot is the "previous selection" that _OnSelectionChangedEvent
                    // compares against, so it has to be taken before any selection change is
                    // handled.
                    _selection = treeList.Selection.Select(node => node).ToList();
                }
                // Registers accessibles for the root nodes and, recursively, for the children of
                // every expanded node. Collapsed subtrees are left until they are expanded.
                CreateTreeListNodeAccessibleChildren(treeList.Nodes);
                return;
            }


            TreeView treeView = owner as TreeView;
            if (treeView != null)
            {
                treeView.AfterExpand += _OnUiaNodeExpendedEvent;
                treeView.AfterCollapse += _OnUiaNodeCollapsedEvent;
                CreateTreeNodeAccessibleChildren(treeView.Nodes);
                return;
            }
        }

        /// <summary>
        /// Walks the given nodes depth first and registers a TreeNodeAccessible for each node not
        /// yet in the dictionary. It descends only into expanded nodes, so calling it again on the
        /// same collection is cheap and adds only nodes that are new or newly visible.
        /// </summary>
        public void CreateTreeListNodeAccessibleChildren(TreeListNodes nodes)
        {
            // A null collection is treated as nothing to do.
            if (nodes == null)
            {
                return;
            }

            foreach (TreeListNode node in nodes)
            {
                var id = TreeNodeAccessible.GetNodeId(node);
                // An id that is already registered gets no new accessible, but the walk still goes
                // into its expanded subtree and on to the remaining siblings.
                if (_nodeIdAccesisbleDic.ContainsKey(id))
                {
                    if (node.Expanded)
                    {
                        CreateTreeListNodeAccessibleChildren(node.Nodes);
                    }
                }
                else
                {
                    _CreatNodeAccessible(node, id);
                    if (node.Expanded)
                    {
                        CreateTreeListNodeAccessibleChildren(node.Nodes);
                    }
                }
            }
        }

        /// <summary>
        /// This is the TreeView counterpart of CreateTreeListNodeAccessibleChildren and follows the
        /// same rules. Unlike that method, it has no null check on the collection.
        /// </summary>
        public void CreateTreeNodeAccessibleChildren(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                var id = TreeNodeAccessible.GetNodeId(node);
                // As in the TreeList walk, an id that is already registered gets no new accessible,
                // but its expanded subtree and any later siblings are still visited.
                if (_nodeIdAccesisbleDic.ContainsKey(id))
                {
                    if (node.IsExpanded)
                    {
                        CreateTreeNodeAccessibleChildren(node.Nodes);
                    }
                }
                else
                {
                    _CreatNodeAccessible(node, id);
                    if (node.IsExpanded)
                    {
                        CreateTreeNodeAccessibleChildren(node.Nodes);
                    }
                }
            }
        }

        protected override int GetControlTypeCore()
        {
            // Reports the control as an outline, matching the OutlineItem role given to each node.
            return AccessibleRoleControlTypeMap.GetControlType(AccessibleRole.Outline);
        }

        protected override void RemoveAccessible(object sender, EventArgs e)
        {
            // The node map is dropped before the base teardown runs, so the node accessibles are
            // no longer reachable through this object.
            if (_nodeIdAccesisbleDic != null)
            {
                _nodeIdAccesisbleDic.Clear();
                _nodeIdAccesisbleDic = null;
            }

            base.RemoveAccessible(sender, e);
        }

        private void _OnMouseDownEvent(object sender, MouseEventArgs e)
        {
            // In browser-like mode, left-button down and up are not recorded. Right and middle
            // buttons, and all buttons in normal mode, are passed on.
            if (!_isLikeBrowserTree || e.Button != MouseButtons.Left)
            {
                _OnUiaMouseEvent("MouseDown", e);
            }
        }

        private void _OnMouseUpEvent(object sender, MouseEventArgs e)
        {
            if (!_isLikeBrowserTree || e.Button != MouseButtons.Left)
            {
                _OnUiaMouseEvent("MouseUp", e);
            }
        }

        /// <summary>
        /// Double clicks are recorded in every mode.
        /// </summary>
        private void _OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            _OnUiaMouseEvent("MouseDoubleClick", e);
        }

        private void _OnUiaMouseEvent(string mouseEvent, MouseEventArgs e)
        {
            // Nothing is computed or raised unless UIA recording is on.
            if (!UIASupport.IsUIARecordingEnabled)
            {
                return;
            }
            // Only a TreeList owner produces mouse events. A TreeView owner falls through without
            // raising anything.
            var treeList= Owner as TreeList;
            if (treeList != null)
            {
                // -1 marks a part that was not hit. A cell hit fills only the node, a column
                // header fills only the column, and a column button fills both. Every other hit
                // type returns without raising.
                int nodeHitIndex = -1, columnHitIndex = -1;
                TreeListHitInfo info = treeList.CalcHitInfo(e.Location);
                switch (info.HitInfoType)
                {
                    case HitInfoType.Cell:
                        nodeHitIndex = info.Node.Id;
                        break;
                    case HitInfoType.Column:
                        columnHitIndex = info.Column.AbsoluteIndex;
                        break;
                    case HitInfoType.ColumnButton:
                        nodeHitIndex = info.Node.Id;
                        columnHitIndex = info.Column.AbsoluteIndex;
                        break;
                    default: return;
                }

                // For example, a left button down on a cell of node Id 7 with no modifier keys
                // gives "MouseDown:Left:None:7,-1", and a click on the header of column 3 gives
                // "...:-1,3".
                var valueStr = $"{mouseEvent}:{e.Button}:{Control.ModifierKeys}:{nodeHitIndex},{columnHitIndex}";

                // The mouse record is raised on the tree control itself as a Value change from an
                // empty string.
                RaiseAutomationPropertyChangedEvent(NativeMethods.UIA_PropertyIds.UIA_ValueValuePropertyId, string.Empty, valueStr);
                return;
            }
        }

        private void _NodeChangedEvent(object sender, EventArgs e)
        {
            if (e is NodeChangedEventArgs)
            {
                // A node change rescans from the root. Nodes that are already registered are
                // skipped.
                CreateTreeListNodeAccessibleChildren(((TreeList)Owner).Nodes);
            }
        }

        private void _OnCellValueChangedEvent(object sender, EventArgs e)
        {
            CellValueChangedEventArgs args = e as CellValueChangedEventArgs;
            if (args != null)
            {
                // The value string is "column:value", for example "2:abc" for column AbsoluteIndex
                // 2. This is the same format that TreeNodeAccessible.SetValue parses, so a
                // recorded change can be replayed through the value pattern.
                TreeNodeAccessible nodeAccessible = _GetNodeAccessible(args.Node);
                int hitIndex = args.Column.AbsoluteIndex;
                string val = string.Format("{0}:{1}", hitIndex, args.Value);

                // A node that has no registered accessible gets no event.
                if (nodeAccessible != null)
                {
                    nodeAccessible.RaiseAutomationPropertyChangedEvent(NativeMethods.UIA_PropertyIds.UIA_ValueValuePropertyId, string.Empty, val);
                }
                return;
            }
        }

        private void _OnSelectionChangedEvent(object sender, EventArgs e)
        {
            // Selection events are produced only in browser-like mode, and only for a TreeList
            // sender.
            if (_isLikeBrowserTree)
            {
                TreeList treeList = sender as TreeList;
                if (treeList != null)
                {
                    var nodeList = treeList.Selection.Select(node => node).ToList();
                    // Events are raised only when TreeList.OnMouseDown appears on the current call
                    // stack, that is, when the change comes from a mouse press. The snapshot below
                    // is updated in every case, so the next comparison always starts from the
                    // current selection.
                    if (Environment.StackTrace.Contains("TreeList.OnMouseDown"))
                    {
                        RaiseNodeUIASelectionEvent(nodeList, _selection);
                    }

                    _selection = nodeList;
                }
                return;
            }
        }

        /// <summary>
        /// Compares the new selection (added) with the previous one (removed). For example,
        /// previous {A} and new {B} raise ElementSelected on B only. Previous {A,B} and new {B,C}
        /// raise RemovedFromSelection on A and AddedToSelection on C, and B, which is in both, gets
        /// nothing.
        /// </summary>
        private void RaiseNodeUIASelectionEvent(IList<TreeListNode> added, IList<TreeListNode> removed)
        {
            // A single newly selected node that was not selected before counts as a plain
            // selection. In that case the nodes that dropped out get no removed event.
            if (added.Count == 1 && !removed.Contains(added[0]))
            {
                var nodeAccessible = _GetNodeAccessible(added[0]);
                if (nodeAccessible != null)
                {
                    nodeAccessible.RaiseAutomationEvent(NativeMethods.UIA_EventIds.UIA_SelectionItem_ElementSelectedEventId);
                }
            }
            else
            {
                foreach (var treeListNode in removed)
                {
                    if (!added.Contains(treeListNode))
                    {
                        TreeNodeAccessible nodeAccessible = _GetNodeAccessible(treeListNode);
                        if (nodeAccessible != null)
                        {
                            nodeAccessible.RaiseAutomationEvent(NativeMethods.UIA_EventIds.UIA_SelectionItem_ElementRemovedFromSelectionEventId);
                        }
                    }
                }
                foreach (var treeListNode in added)
                {
                    if (!removed.Contains(treeListNode))
                    {
                        TreeNodeAccessible nodeAccessible = _GetNodeAccessible(treeListNode);
                        if (nodeAccessible != null)
                        {
                            nodeAccessible.RaiseAutomationEvent(NativeMethods.UIA_EventIds.UIA_SelectionItem_ElementAddedToSelectionEventId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expansion first makes sure the node and its newly shown children have accessibles, and
        /// this happens whether or not recording is on. Only after that is the toggle event
        /// considered.
        /// </summary>
        private void _OnUiaNodeExpendedEvent(object sender, EventArgs e)
        {
            string nodeId = string.Empty;

            NodeEventArgs treeListArgs = e as NodeEventArgs;
            if (treeListArgs != null)
            {
                TreeListNode node = treeListArgs.Node;
                nodeId = TreeNodeAccessible.GetNodeId(node);
                if (!_nodeIdAccesisbleDic.ContainsKey(nodeId))
                {
                    _CreatNodeAccessible(node, nodeId);
                }
                // Children are scanned even when the expanded node was already registered, because
                // its subtree was skipped while it was collapsed.
                CreateTreeListNodeAccessibleChildren(node.Nodes);
            }
            else
            {
                TreeViewEventArgs treeViewArgs = e as TreeViewEventArgs;
                // For a TreeView, only an Expand action is handled here.
                if (treeViewArgs != null && treeViewArgs.Action == TreeViewAction.Expand)
                {
                    TreeNode node = treeViewArgs.Node;
                    nodeId = TreeNodeAccessible.GetNodeId(node);
                    if (!_nodeIdAccesisbleDic.ContainsKey(nodeId))
                    {
                        _CreatNodeAccessible(node, nodeId);
                    }
                    CreateTreeNodeAccessibleChildren(treeViewArgs.Node.Nodes);
                }
            }
            if (!UIASupport.IsUIARecordingEnabled)
            {
                return;
            }

            // The toggle change is raised only while the tree has focus. The old value is the
            // state stored on the accessible, which is then updated so the next event reports the
            // right old value.
            if (Owner.Focused)
            {
                TreeNodeAccessible nodeAccessible;
                if (_nodeIdAccesisbleDic.TryGetValue(nodeId, out nodeAccessible))
                {
                    nodeAccessible.RaiseAutomationPropertyChangedEvent(NativeMethods.UIA_PropertyIds.UIA_ToggleToggleStatePropertyId, nodeAccessible.ToggleState, ToggleState.ToggleState_On);
                    nodeAccessible.ToggleState = ToggleState.ToggleState_On;
                }
            }
        }

        /// <summary>
        /// The factory may return null. In that case nothing is stored, so a later scan will try to
        /// create the accessible again. Callers check ContainsKey first, because Dictionary.Add
        /// throws on a duplicate key.
        /// </summary>
        private void _CreatNodeAccessible(object node, string id)
        {
            TreeNodeAccessible nodeAccessible = null;

            nodeAccessible = UiaAccessibleFactory.CreateVirtualItemAccessible<TreeNodeAccessible>(node, this, AccessibleRole.OutlineItem);
            if (nodeAccessible != null)
            {
                _nodeIdAccesisbleDic.Add(id, nodeAccessible);
            }
        }

        /// <summary>
        /// Collapsing only raises the toggle change. Accessibles of the hidden children stay in the
        /// dictionary.
        /// </summary>
        private void _OnUiaNodeCollapsedEvent(object sender, EventArgs e)
        {
            string nodeId = string.Empty;
            NodeEventArgs treeListArgs = e as NodeEventArgs;
            if (treeListArgs != null)
            {
                nodeId = TreeNodeAccessible.GetNodeId(treeListArgs.Node);
            }
            else
            {
                TreeViewEventArgs treeViewArgs = e as TreeViewEventArgs;
                // For a TreeView, only a Collapse action is handled here.
                if (treeViewArgs != null && treeViewArgs.Action == TreeViewAction.Collapse)
                {
                    nodeId = TreeNodeAccessible.GetNodeId(treeViewArgs.Node);
                }
            }

            if (!UIASupport.IsUIARecordingEnabled)
            {
                return;
            }
            
            if (Owner.Focused)
            {
                TreeNodeAccessible nodeAccessible;
                if (_nodeIdAccesisbleDic.TryGetValue(nodeId, out nodeAccessible))
                {
                    nodeAccessible.RaiseAutomationPropertyChangedEvent(NativeMethods.UIA_PropertyIds.UIA_ToggleToggleStatePropertyId, nodeAccessible.ToggleState, ToggleState.ToggleState_Off);
                    nodeAccessible.ToggleState = ToggleState.ToggleState_Off;
                }
            }
        }

        /// <summary>
        /// Returns null when the node's path id has not been registered, for example a node inside
        /// a collapsed subtree.
        /// </summary>
        private TreeNodeAccessible _GetNodeAccessible(TreeListNode node)
        {
            var nodeId = TreeNodeAccessible.GetNodeId(node);

            TreeNodeAccessible nodeAccesisble;
            if (_nodeIdAccesisbleDic.TryGetValue(nodeId, out nodeAccesisble))
            {
                
                return nodeAccesisble;
            }

            return null;
        }

        private TreeNodeAccessible _GetNodeAccessible(TreeNode node)
        {
            var nodeId = TreeNodeAccessible.GetNodeId(node);

            TreeNodeAccessible nodeAccesisble;
            if (_nodeIdAccesisbleDic.TryGetValue(nodeId, out nodeAccesisble))
            {

                return nodeAccesisble;
            }

            return null;
        }
    }

    public partial class TreeNodeAccessible : UiaAccessibleObjectBase, IValueProvider, IToggleProvider, ISelectionItemProvider
    {
        public TreeNodeAccessible(Control owner, UiaAccessibleObjectBase parent)
            : base(owner, parent)
        {
        }
        /// <summary>
        /// The setter accepts only a TreeListNode or a TreeNode, and seeds ToggleState from the
        /// node's expanded state so that the first toggle event has a correct old value. Values of
        /// any other type are ignored and leave the base item unset.
        /// </summary>
        public override object VirtualItem
        {
            get { return base.VirtualItem; }
            set
            {
                var node = value as TreeListNode;
                if (node != null)
                {
                    base.VirtualItem = node;
                    this.ToggleState = node.Expanded ? ToggleState.ToggleState_On : ToggleState.ToggleState_Off;
                    return;
                }

                var treeNode = value as TreeNode;
                if (treeNode != null)
                {
                    base.VirtualItem = treeNode;
                    this.ToggleState = treeNode.IsExpanded ? ToggleState.ToggleState_On : ToggleState.ToggleState_Off;
                    return;
                }
            }
        }

        /// <summary>
        /// The same object serves as the provider for invoke, value, selection-item and toggle. Any
        /// other pattern id falls back to the base lookup.
        /// </summary>
        public override object GetPattern(int patternId)
        {
            if (patternId == NativeMethods.UIA_PatternIds.UIA_InvokePatternId)
            {
                return this;
            }
            else if (patternId == NativeMethods.UIA_PatternIds.UIA_ValuePatternId)
            {
                return this;
            }
            else if (patternId == NativeMethods.UIA_PatternIds.UIA_SelectionItemPatternId)
            {
                return this;
            }
            else if (patternId == NativeMethods.UIA_PatternIds.UIA_TogglePatternId)
            {
                return this; 
            }

            return base.GetPattern(patternId);
        }

        public int IsReadOnly
        {
            // 0 is UIA's false, so the value pattern reports the node as writable.
            get { return 0; }
        }

        public string Value
        {
            // The value pattern always reads as empty. Cell values reach clients through the
            // value-changed events that the tree control raises instead.
            get { return string.Empty; }
        }

        ToggleState IToggleProvider.ToggleState
        {
            get { return this.ToggleState; }
        }

        /// <summary>
        /// Only TreeList nodes accept a value. For a TreeView node the call does nothing.
        /// </summary>
        public void SetValue(string val)
        {
            if (VirtualItem is TreeListNode)
            {
                _TreeListNodeSetValue(val);
            }
        }


        public void Toggle()
        {
            // All the work runs inside the delegate passed to UiaObjectAccessor.InvokeAsync. The
            // stored ToggleState is updated here without raising a property change.
            UiaObjectAccessor.InvokeAsync(() =>
            {
                TreeListNode treeListNode = VirtualItem as TreeListNode;
                if (treeListNode != null)
                {
                    if (treeListNode.Expanded)
                    {
                        treeListNode.Collapse();
                        ToggleState = ToggleState.ToggleState_Off;
                    }
                    else
                    {
                        treeListNode.Expand();
                        ToggleState = ToggleState.ToggleState_On;
                        (this.Parent as TreeControlAccessible).CreateTreeListNodeAccessibleChildren(treeListNode.Nodes);
                    }
                    return;
                }

                TreeNode treeNode = VirtualItem as TreeNode;
                if (treeNode != null)
                {

                    if (treeNode.IsExpanded)
                    {
                        treeNode.Collapse();
                        ToggleState = ToggleState.ToggleState_Off;
                    }
                    else
                    {
                        treeNode.Expand();
                        (this.Parent as TreeControlAccessible).CreateTreeNodeAccessibleChildren(treeNode.Nodes);
                        ToggleState = ToggleState.ToggleState_On;
                    }
                }

                return;
            }
            );
        }

        /// <summary>
        /// The fallback rectangle (left -1, top -1, size 0) is returned when the item is neither
        /// node type or the TreeList has no row info for the node.
        /// </summary>
        public override UiaRect GetRect()
        {
            UiaRect rect = new UiaRect() { left = -1, top = -1, height = 0, width = 0 };

            var node = VirtualItem as TreeNode;
            if (node != null)
            {
                rect = GetScreenRect(node.TreeView, node.Bounds);
                return rect;
            }

            var treeListNode = VirtualItem as TreeListNode;
            if (treeListNode != null)
            {
                TreeList treeList = treeListNode.TreeList;
                // For a TreeList node the rectangle is that of the first cell in its row, not of
                // the whole row.
                if (treeList.ViewInfo.RowsInfo[treeListNode] != null)
                {
                    var cell = treeList.ViewInfo.RowsInfo[treeListNode].Cells[0];
                    if (cell != null)
                    {
                        rect = GetScreenRect(treeList, cell.Bounds);
                    }

                    return rect;
                }
            }
            return rect;
        }

        /// <summary>
        /// Builds the node's path by walking from the node up to the root and prefixing each
        /// ancestor's Id. For example, node Id 5 under parent Id 2 under root Id 0 gives "0-2-5".
        /// The list grows as ancestors are appended, so the loop ends once a node without a parent
        /// has been added.
        /// </summary>
        public static string GetNodeId(TreeListNode node)
        {
            var nodeIndex = string.Empty;
            var nodes = new List<TreeListNode>() {node};
            for (int i = 0; i < nodes.Count; i++)
            {
                if (string.IsNullOrWhiteSpace(nodeIndex))
                {
                    nodeIndex = nodes[i].Id.ToString();
                }
                else
                {
                    nodeIndex = $"{nodes[i].Id}-{nodeIndex}";
                }

                if (nodes[i].ParentNode != null)
                {
                    nodes.Add(nodes[i].ParentNode);
                }
            }

            return nodeIndex;
        }

        /// <summary>
        /// Same walk as the TreeList overload, but it uses Index, the position among siblings. For
        /// example, the third child of the second root node gives "1-2".
        /// </summary>
        public static string GetNodeId(TreeNode node)
        {
            var nodeIndex = string.Empty;
            var nodes = new List<TreeNode> { node };
            for (int i = 0; i < nodes.Count; i++)
            {
                if (string.IsNullOrWhiteSpace(nodeIndex))
                {
                    nodeIndex = nodes[i].Index.ToString();
                }
                else
                {
                    nodeIndex = $"{nodes[i].Index}-{nodeIndex}";
                }

                if (nodes[i].Parent != null)
                {
                    nodes.Add(nodes[i].Parent);
                }
            }

            return nodeIndex;
        }

        /// <summary>
        /// Converts a control-relative rectangle to screen coordinates and keeps its size. For
        /// example, a cell at (10,20) in a control whose client origin is at screen (100,200) gives
        /// left 110 and top 220.
        /// </summary>
        public static UiaRect GetScreenRect(Control control, Rectangle controlRect)
        {
            UiaRect rect = new UiaRect() { left = -1, top = -1, height = 0, width = 0 };
            Point point = control.PointToScreen(controlRect.Location);
            rect.left = point.X;
            rect.top = point.Y;
            rect.width = controlRect.Width;
            rect.height = controlRect.Height;
            return rect;
        }

        protected override int GetControlTypeCore()
        {
            return AccessibleRoleControlTypeMap.GetControlType(AccessibleRole.OutlineItem);
        }

        protected override string GetClassNameCore()
        {
            // Reports the runtime type name of the wrapped node. This throws if no node has been
            // set.
            return VirtualItem.GetType().Name;
        }

        /// <summary>
        /// The id is "name_path", with every dot replaced by an underscore. For example, name
        /// "v1.2" with path "0-3" gives "v1_2_0-3".
        /// </summary>
        protected override string GetControlId()
        {
            string nodeId = string.Empty;

            var node = VirtualItem as TreeListNode;
            if (node != null)
            {
                nodeId = string.Format("{0}_{1}", GetNameCore(), TreeNodeAccessible.GetNodeId(node));
            }
            else
            {
                var treeNode = VirtualItem as TreeNode;
                if (treeNode != null)
                {
                    nodeId = string.Format("{0}_{1}", GetNameCore(), TreeNodeAccessible.GetNodeId(treeNode));
                }
            }

            return nodeId.Replace(".", "_");
        }

        protected override string GetNameCore()
        {
            TreeListNode node = VirtualItem as TreeListNode;
            if (node != null)
            {
                // The name is the node's display text in the first visible column.
                return node.GetDisplayText(node.TreeList.VisibleColumns[0]);
            }

            TreeNode treeNode = VirtualItem as TreeNode;
            if (treeNode != null)
            {
                return treeNode.Text;
            }

            return base.GetNameCore();
        }

        /// <summary>
        /// Finds the row cell whose column has the given AbsoluteIndex. It returns null when the
        /// row's view info has no such cell.
        /// </summary>
        private CellInfo _GetCell(TreeList treeList, TreeListNode treeNode, int columnAbsoluteIndex)
        {
            foreach (var cell in treeList.ViewInfo.RowsInfo[treeNode].Cells)
            {
                if (cell.Column.AbsoluteIndex == columnAbsoluteIndex)
                {
                    return cell;

                }
            }

            return null;
        }

        /// <summary>
        /// Input is "column:value". The first field must parse as an int or the call does nothing,
        /// and it is matched against the column's AbsoluteIndex. All later fields are joined back
        /// with colons, so "1:a:b" stores "a:b".
        /// </summary>
        private void _TreeListNodeSetValue(string val)
        {
            string[] valueList = val.Split(':');
            int hitIndex;
            if (!int.TryParse(valueList[0], out hitIndex))
            {
                return;
            }

            // The node is made visible first so that the view has row info from which _GetCell can
            // find the cell.
            TreeListNode node = this.VirtualItem as TreeListNode;

            TreeList treeList = node.TreeList;
            treeList.MakeNodeVisible(node);

            var cell = _GetCell(treeList, node, hitIndex);
            if (cell == null)
            {
                return;
            }
            var valuestr = string.Empty;
            // Rejoins every field after the column index with colons, so "1:a:b" writes "a:b" and
            // "1" alone writes an empty string.
            for (int i = 1; i < valueList.Length; i++)
            {
                valuestr += (i > 1 ? ":" : string.Empty) + valueList[i];
            }
            treeList.SetRowCellValue(node, cell.Column, valuestr);
        }

        /// <summary>
        /// Replaces the whole TreeList selection with this node. For a TreeView node this does
        /// nothing.
        /// </summary>
        public void Select()
        {
            var node = VirtualItem as TreeListNode;
            if (node != null)
            {
                node.TreeList.Selection.Set(node);
            }
        }

        /// <summary>
        /// Adds this node to the existing selection by setting its Selected flag. For a TreeView
        /// node this does nothing.
        /// </summary>
        public void AddToSelection()
        {
            var node = VirtualItem as TreeListNode;
            if (node != null)
            {
                node.Selected = true;
            }
        }

        /// <summary>
        /// Clears only this node's Selected flag. For a TreeView node this does nothing.
        /// </summary>
        public void RemoveFromSelection()
        {
            var node = VirtualItem as TreeListNode;
            if (node != null)
            {
                node.Selected = false;
            }
        }

        /// <summary>
        /// Unlike the selection methods, this reads selection state for both node types, returning
        /// 1 or 0 as UIA expects.
        /// </summary>
        public int IsSelected
        {
            get
            {
                var node = VirtualItem as TreeListNode;
                if (node != null)
                {
                    return node.Selected == true ? 1 : 0;
                }

                var treeNode = VirtualItem as TreeNode;
                if (treeNode != null)
                {
                    return treeNode.IsSelected == true ? 1 : 0;
                }
                return 0;
            }
        }

        /// <summary>
        /// The container is the parent tree control, wrapped for UIA. It is null when the node has
        /// no parent.
        /// </summary>
        public IRawElementProviderSimple SelectionContainer
        {
            get
            {
                if (this.Parent != null)
                {
                    return ElementProxy.StaticWrap(this.Parent);
                }
                return null;
            }
        }
    }
}
