// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a skinnable tree list, here a WinForms tree view of TreeListNodes.
namespace DevExpress.XtraTreeList
{
    using System;
    using System.Collections.Generic;
        using System.Windows.Forms;
    using DevExpress.LookAndFeel;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraTreeList.ViewInfo;

    public partial class TreeList : TreeView, ISupportLookAndFeel
    {
        private TreeListNode m_focusedNode;
        private int m_topIndex;

        public TreeList()
        {
            HideSelection = false;
            Appearance.Empty.Changed += (sender, e) => BackColor = Appearance.Empty.BackColor;
            Appearance.Row.Changed += (sender, e) => BackColor = Appearance.Row.BackColor;
            OptionsView.Changed += (sender, e) => ShowLines = OptionsView.ShowTreeLines == DevExpress.Utils.DefaultBoolean.False ? false
                : OptionsView.ShowTreeLines == DevExpress.Utils.DefaultBoolean.True || OptionsView.ShowVertLines || OptionsView.ShowHorzLines;
            OptionsView.Changed += (sender, e) => CheckBoxes = OptionsView.ShowCheckBoxes;
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListViewInfo ViewInfo => m_viewInfo ??= new TreeListViewInfo(this);

        public object SelectImageList
        {
            get => ImageList;
            set => ImageList = value as ImageList ?? (value as DevExpress.Utils.ImageCollection)?.ImageList;
        }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event EventHandler TopVisibleNodeIndexChanged;

        public TreeListNode FocusedNode
        {
            get => m_focusedNode;
            set
            {
                if (!CanFocusNode(value))
                {
                    return;
                }
                m_focusing = true;
                try
                {
                    SelectedNode = value;
                }
                finally
                {
                    m_focusing = false;
                }
                // Clearing the selection raises no AfterSelect.
                SetFocused(value);
            }
        }

        public TreeListNode TopVisibleNode => TopNode as TreeListNode;

        public int TopVisibleNodeIndex
        {
            get => TopNode == null ? 0 : GetVisibleIndexByNode((TreeListNode)TopNode);
            set
            {
                List<TreeListNode> visible = VisibleNodes();
                if (visible.Count > 0)
                {
                    TopNode = visible[Math.Max(0, Math.Min(value, visible.Count - 1))];
                }
                CheckTopIndex();
            }
        }

        public int GetVisibleIndexByNode(TreeListNode node) => VisibleNodes().IndexOf(node);

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            SetFocused(e.Node as TreeListNode);
            UpdateSelection(e);
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            AfterCollapse?.Invoke(this, new NodeEventArgs(e.Node as TreeListNode));
            RaiseNodeChanged(new NodeChangedEventArgs(e.Node as TreeListNode, NodeChangeTypeEnum.Collapse));
            // Collapsing the focused node's parent moves the focus to it.
            if (SelectedNode != m_focusedNode)
            {
                SetFocused(SelectedNode);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            CheckTopIndex();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            CheckTopIndex();
        }

        private void SetFocused(TreeListNode node)
        {
            if (node == m_focusedNode)
            {
                return;
            }
            if (node == null && SelectedNode != null)
            {
                SelectedNode = null;
            }
            TreeListNode old = m_focusedNode;
            m_focusedNode = node;
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            CheckTopIndex();
        }

        private void CheckTopIndex()
        {
            int top = TopVisibleNodeIndex;
            if (top != m_topIndex)
            {
                m_topIndex = top;
                TopVisibleNodeIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private List<TreeListNode> VisibleNodes()
        {
            var visible = new List<TreeListNode>();
            void Add(IEnumerable<TreeListNode> nodes)
            {
                foreach (TreeListNode node in nodes)
                {
                    visible.Add(node);
                    if (node.IsExpanded)
                    {
                        Add(node.Nodes);
                    }
                }
            }
            Add(Nodes);
            return visible;
        }
    }
}
