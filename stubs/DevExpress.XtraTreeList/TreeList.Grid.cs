// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the tree list as a grid: node ids, rows and columns by visible index, the
// focused column and the check before a node gets the focus, row height, best fit of the columns, sorting by the columns, and the
// events that the cells' drawing and the columns' changes raise.
namespace DevExpress.XtraTreeList
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Handler;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraTreeList.ViewInfo;

    public partial class TreeList
    {
        private TreeListColumn m_focusedColumn;
        private TreeListViewInfo m_viewInfo;
        private TreeListHandler m_handler;
        private int m_nextNodeId;
        private bool m_focusing;

        public TreeListOptionsNavigation OptionsNavigation { get; } = new TreeListOptionsNavigation();
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public bool BestFitVisibleOnly { get; set; }

        /// <summary>The columns are not scrolled sideways here: the offset is kept only.</summary>
        public int LeftCoord { get; set; }

        public int IndicatorWidth { get; set; }
        public bool ActualShowBands => false;

        protected TreeListHandler Handler => m_handler ??= new TreeListHandler(this);

        /// <summary>The rows' height; below 1 the font's.</summary>
        public int RowHeight
        {
            get => ItemHeight;
            set => ItemHeight = value > 0 ? value : Font.Height + 3;
        }

        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event BeforeFocusNodeEventHandler BeforeFocusNode;
        public event ColumnChangedEventHandler ColumnChanged;
        public event ColumnWidthChangedEventHandler ColumnWidthChanged;
        public event DragObjectOverEventHandler DragObjectOver;
        public event CustomDrawNodeImagesEventHandler CustomDrawNodeImages;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event EventHandler LayoutUpdated;
        public event NodeChangedEventHandler NodeChanged;

        public TreeListColumn FocusedColumn
        {
            get => m_focusedColumn;
            set
            {
                if (value == m_focusedColumn)
                {
                    return;
                }
                TreeListColumn old = m_focusedColumn;
                m_focusedColumn = value;
                FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(value, old));
                Invalidate();
            }
        }

        public IList<TreeListColumn> VisibleColumns => Columns.Shown;

        public int VisibleNodesCount => VisibleNodes().Count;

        public TreeListNode GetNodeByVisibleIndex(int index)
        {
            List<TreeListNode> visible = VisibleNodes();
            return index >= 0 && index < visible.Count ? visible[index] : null;
        }

        public TreeListColumn GetColumnByVisibleIndex(int index)
        {
            IList<TreeListColumn> shown = Columns.Shown;
            return index >= 0 && index < shown.Count ? shown[index] : null;
        }

        public TreeListNode FindNodeByID(int nodeID) => AllNodes(Nodes).FirstOrDefault(n => n.Id == nodeID);

        internal int NewNodeId() => m_nextNodeId++;

        /// <summary>Adds a node under the node with that id (below 0: at the top).</summary>
        public TreeListNode AppendNode(object nodeData, int parentNodeId) => AppendNode(nodeData, parentNodeId < 0 ? null : FindNodeByID(parentNodeId));

        /// <summary>The focused node's row (null while it is not shown).</summary>
        public RowInfo FocusedRow => ViewInfo.RowsInfo[FocusedNode];

        public void MakeNodeVisible(TreeListNode node) => node?.EnsureVisible();

        /// <summary>The shown columns all lie beside the tree column here: nothing to scroll.</summary>
        public void MakeColumnVisible(TreeListColumn column)
        {
        }

        public void SelectCell(TreeListNode node, TreeListColumn column)
        {
            FocusedNode = node;
            FocusedColumn = column;
        }

        public void ForceInitialize()
        {
        }

        public void InvalidateNodes() => Invalidate();

        public void ClearNodes()
        {
            CloseEditor();
            Selection.Clear();
            base.Nodes.Clear();
            SetFocused(null);
        }

        /// <summary>Redraws the rows and the header after a change of their layout.</summary>
        public void LayoutChanged()
        {
            Invalidate();
            m_header?.Invalidate();
            LayoutUpdated?.Invoke(this, EventArgs.Empty);
        }

        public int SortedColumnCount => Columns.Count(c => c.SortOrder != SortOrder.None);

        /// <summary>The sorted columns in their sort order.</summary>
        public TreeListColumn GetSortColumn(int sortIndex) =>
            Columns.Where(c => c.SortOrder != SortOrder.None).OrderBy(c => c.SortIndex).ElementAtOrDefault(sortIndex);

        /// <summary>No column sorts any more; the nodes keep their order.</summary>
        public void ClearSorting()
        {
            m_sorts++;
            try
            {
                foreach (TreeListColumn column in Columns)
                {
                    column.SortOrder = SortOrder.None;
                }
            }
            finally
            {
                m_sorts--;
            }
            LayoutChanged();
        }

        /// <summary>Orders the nodes (and, recursively, their children) by the sorted column.</summary>
        protected virtual bool Sort(TreeListNodes nodes, bool makeFocusedNodeVisible, bool recursive)
        {
            BeginUpdate();
            try
            {
                Sort(nodes.Inner);
            }
            finally
            {
                EndUpdate();
            }
            if (makeFocusedNodeVisible)
            {
                MakeNodeVisible(FocusedNode);
            }
            return true;
        }

        /// <summary>A column's sort changed: the nodes are sorted again (unless a BeginSort holds it back).</summary>
        internal void OnSortChanged()
        {
            if (m_sorts == 0)
            {
                Sort(Nodes, false, true);
                LayoutChanged();
            }
        }

        public void BestFitColumns() => BestFitColumns(false);

        /// <summary>Gives each shown column (but those of fixed width) the width of its caption or widest shown cell.</summary>
        public void BestFitColumns(bool applyAutoWidth)
        {
            foreach (TreeListColumn column in Columns.Shown)
            {
                BestFitColumn(column);
            }
        }

        internal void BestFitColumn(TreeListColumn column)
        {
            if (column.OptionsColumn.FixedWidth || !column.Visible)
            {
                return;
            }
            bool treeColumn = Columns.Shown.FirstOrDefault() == column;
            int width = TextRenderer.MeasureText(column.Caption, Font).Width + 16;
            foreach (TreeListNode node in VisibleNodes())
            {
                int text = TextRenderer.MeasureText(node.GetDisplayText(column), Font).Width + 8;
                width = Math.Max(width, treeColumn ? node.Bounds.X + text : text);
            }
            column.Width = width;
        }

        /// <summary>A cell's place in the tree list (the tree column's starts after the node's indent and images).</summary>
        internal Rectangle CellBounds(TreeListNode node, TreeListColumn column)
        {
            IList<TreeListColumn> shown = Columns.Shown;
            int i = shown.IndexOf(column);
            Rectangle row = node.Bounds;
            if (i < 0 || row.IsEmpty)
            {
                return Rectangle.Empty;
            }
            int[] lefts = ColumnLefts(shown);
            int left = i == 0 ? row.X : lefts[i];
            int right = i + 1 < shown.Count ? lefts[i + 1] : (i == 0 ? ClientSize.Width : lefts[i] + column.Width);
            return new Rectangle(left, row.Y, Math.Max(1, right - left), row.Height);
        }

        /// <summary>A column's header, in the tree list's coordinates (the header row lies just above them).</summary>
        internal Rectangle HeaderBounds(TreeListColumn column)
        {
            IList<TreeListColumn> shown = Columns.Shown;
            int i = shown.IndexOf(column);
            if (i < 0)
            {
                return Rectangle.Empty;
            }
            int[] lefts = ColumnLefts(shown);
            int right = i + 1 < shown.Count ? lefts[i + 1] : (i == 0 ? ClientSize.Width : lefts[i] + column.Width);
            return new Rectangle(lefts[i], -HeaderHeight, right - lefts[i], HeaderHeight);
        }

        internal void RaiseColumnChanged(TreeListColumn column) => ColumnChanged?.Invoke(this, new ColumnChangedEventArgs(column));

        protected virtual void RaiseNodeChanged(NodeChangedEventArgs e) => NodeChanged?.Invoke(this, e);

        protected virtual void RaiseCellValueChanged(CellValueChangedEventArgs e) => CellValueChanged?.Invoke(this, e);

        public object GetRowCellValue(TreeListNode node, TreeListColumn column) => node?.GetValue(column);

        /// <summary>Sets a cell in code (not by the user).</summary>
        public void SetRowCellValue(TreeListNode node, TreeListColumn column, object value)
        {
            node.SetValue(column, value);
            RaiseCellValueChanged(new CellValueChangedEventArgs(column, node, value, false));
        }

        /// <summary>Asks the handlers before a node gets the focus, whether the user or the code moves it.</summary>
        private bool CanFocusNode(TreeListNode node)
        {
            if (node == m_focusedNode || node == null)
            {
                return true;
            }
            var e = new BeforeFocusNodeEventArgs(m_focusedNode, node);
            BeforeFocusNode?.Invoke(this, e);
            return e.CanFocus;
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            if (!m_focusing && e.Node is TreeListNode node && !CanFocusNode(node))
            {
                e.Cancel = true;
            }
        }

        /// <summary>Draws a cell's background, lets the handlers draw over it, and draws its text unless they did.</summary>
        private void DrawCell(Graphics graphics, TreeListNode node, TreeListColumn column, Rectangle bounds, DevExpress.Utils.AppearanceObject appearance, string text, Color fore)
        {
            if (appearance.Options.UseBackColor && !appearance.BackColor.IsEmpty)
            {
                using var brush = new SolidBrush(appearance.BackColor);
                graphics.FillRectangle(brush, bounds);
            }
            var cache = new DevExpress.Utils.Drawing.GraphicsCache(graphics);
            var draw = new CustomDrawNodeCellEventArgs(node, column, appearance, cache, bounds, text);
            CustomDrawNodeCell?.Invoke(this, draw);
            if (draw.Handled)
            {
                return;
            }
            if (node.GetValue(column) is Image image)
            {
                graphics.DrawImage(image, new Rectangle(bounds.X + 1, bounds.Y + 1, Math.Min(bounds.Height - 2, bounds.Width - 2), bounds.Height - 2));
                return;
            }
            TextFormatFlags trim = column.AppearanceCell.TextOptions.Trimming == DevExpress.Utils.Trimming.EllipsisPath ? TextFormatFlags.PathEllipsis : TextFormatFlags.EndEllipsis;
            Color color = appearance.Options.UseForeColor && !appearance.ForeColor.IsEmpty ? appearance.ForeColor : fore;
            TextRenderer.DrawText(graphics, draw.CellText, appearance.Font ?? Font, bounds, color, TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | trim);
            if (column == m_focusedColumn && node == m_focusedNode && OptionsSelection.EnableAppearanceFocusedCell && Focused)
            {
                ControlPaint.DrawFocusRectangle(graphics, bounds);
            }
        }

        /// <summary>Lets the handlers draw behind a node's images (the tree view has drawn them left of its text).</summary>
        private void DrawNodeImages(Graphics graphics, TreeListNode node, Rectangle textBounds)
        {
            if (CustomDrawNodeImages == null)
            {
                return;
            }
            Size image = ImageList?.ImageSize ?? Size.Empty;
            var select = new Rectangle(textBounds.X - image.Width - 3, textBounds.Y + (textBounds.Height - image.Height) / 2, image.Width, image.Height);
            Size state = StateImageList?.ImageSize ?? Size.Empty;
            var stateRect = new Rectangle(select.X - state.Width, select.Y, state.Width, state.Height);
            CustomDrawNodeImages(this, new CustomDrawNodeImagesEventArgs(node, new DevExpress.Utils.Drawing.GraphicsCache(graphics), select, stateRect, ImageList));
        }
    }
}
