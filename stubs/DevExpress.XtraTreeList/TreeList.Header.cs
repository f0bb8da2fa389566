// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the column headers of a tree list that fills its parent and shows several
// columns: a row above it (a control docked just before it) whose mouse input the tree list takes as its own above its rows. A click
// sorts by the column (Shift adds a column, Ctrl drops one), dragging a header's right edge resizes the column, a right click shows the
// column menu (sort, clear sorting, the customization form, best fit).
namespace DevExpress.XtraTreeList
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.Utils.Menu;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Localization;
    using DevExpress.XtraTreeList.Menu;

    public partial class TreeList
    {
        private TreeListColumnHeader m_header;
        private TreeListColumn m_headerDown;
        private TreeListColumn m_resizing;
        private int m_resizeFrom;
        private TreeListCustomizationForm m_customization;

        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event TreeListMenuItemClickEventHandler TreeListMenuItemClick;

        /// <summary>The header row's height (0 while no header is shown).</summary>
        internal int HeaderHeight => m_header != null && m_header.Visible ? m_header.Height : 0;

        /// <summary>Shows or hides the header row as the columns, the parent and the docking allow.</summary>
        internal void UpdateHeader()
        {
            bool shown = OptionsView.ShowColumns && Dock == DockStyle.Fill && Parent != null && !IsDisposed && Columns.Shown.Count > 1;
            if (shown && m_header == null)
            {
                m_header = new TreeListColumnHeader(this);
            }
            if (m_header == null)
            {
                return;
            }
            if (m_header.Parent != Parent)
            {
                m_header.Parent?.Controls.Remove(m_header);
                if (Parent != null)
                {
                    // Docked just before the tree list, so it takes the top of what the tree list fills.
                    Parent.Controls.Add(m_header);
                    Parent.Controls.SetChildIndex(m_header, Parent.Controls.GetChildIndex(this) + 1);
                }
            }
            m_header.Visible = shown && Visible;
            m_header.Invalidate();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            UpdateHeader();
        }

        protected override void OnDockChanged(EventArgs e)
        {
            base.OnDockChanged(e);
            UpdateHeader();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            UpdateHeader();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            m_header?.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_header?.Parent?.Controls.Remove(m_header);
                m_header?.Dispose();
                m_header = null;
                DestroyCustomization();
            }
            base.Dispose(disposing);
        }

        /// <summary>The header row's mouse input, in the tree list's coordinates (above its rows).</summary>
        internal void HeaderMouse(MouseEventArgs e, int kind)
        {
            var moved = new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y - HeaderHeight, e.Delta);
            if (kind == 0)
            {
                OnMouseDown(moved);
                if (Capture)
                {
                    // The header keeps the mouse, so that what follows comes here in the tree list's coordinates too.
                    Capture = false;
                    m_header.Capture = true;
                }
            }
            else if (kind == 1)
            {
                OnMouseMove(moved);
            }
            else if (kind == 2)
            {
                OnMouseUp(moved);
            }
            else
            {
                OnMouseDoubleClick(moved);
            }
        }

        private TreeListHitInfo HeaderHitInfo(Point point)
        {
            foreach (TreeListColumn column in Columns.Shown)
            {
                Rectangle bounds = HeaderBounds(column);
                if (point.X >= bounds.Left && point.X < bounds.Right)
                {
                    bool edge = point.X >= bounds.Right - 4 && column.OptionsColumn.AllowSize && OptionsCustomization.AllowColumnResizing;
                    return new TreeListHitInfo(null, column, edge ? HitInfoType.ColumnEdge : HitInfoType.Column) { Bounds = bounds };
                }
            }
            return new TreeListHitInfo(null, null, HitInfoType.None);
        }

        private void HeaderMouseDown(MouseEventArgs e)
        {
            TreeListHitInfo hit = HeaderHitInfo(e.Location);
            m_headerDown = hit.Column;
            m_resizing = hit.HitInfoType == HitInfoType.ColumnEdge && e.Button == MouseButtons.Left ? hit.Column : null;
            m_resizeFrom = e.X - (m_resizing?.Width ?? 0);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_resizing != null && e.Button == MouseButtons.Left)
            {
                m_resizing.Width = Math.Max(10, e.X - m_resizeFrom);
                m_header?.Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            TreeListColumn down = m_headerDown;
            TreeListColumn resized = m_resizing;
            m_headerDown = null;
            m_resizing = null;
            if (down == null)
            {
                return;
            }
            // The press was on the header: the handlers' capture ends with it.
            Capture = false;
            if (resized != null)
            {
                ColumnWidthChanged?.Invoke(this, new ColumnChangedEventArgs(resized));
            }
            else if (e.Button == MouseButtons.Right)
            {
                ShowColumnMenu(down, e.Location);
            }
            else if (e.Button == MouseButtons.Left && HeaderHitInfo(e.Location).Column == down)
            {
                SortByHeader(down, ModifierKeys);
            }
        }

        /// <summary>A header click: the column sorts ascending, or the other way when it already sorts; Shift keeps the other sorted
        /// columns, Ctrl drops the column's sort.</summary>
        private void SortByHeader(TreeListColumn column, Keys modifiers)
        {
            if (!OptionsCustomization.AllowSort || !column.OptionsColumn.AllowSort)
            {
                return;
            }
            m_sorts++;
            try
            {
                if (modifiers == Keys.Control)
                {
                    column.SortOrder = SortOrder.None;
                }
                else
                {
                    if (modifiers != Keys.Shift)
                    {
                        Columns.Where(c => c != column).ToList().ForEach(c => c.SortOrder = SortOrder.None);
                    }
                    column.SortOrder = column.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
                }
            }
            finally
            {
                m_sorts--;
            }
            OnSortChanged();
        }

        /// <summary>The column menu: the handlers of PopupMenuShowing may change it; a click tells TreeListMenuItemClick first.</summary>
        private void ShowColumnMenu(TreeListColumn column, Point point)
        {
            var menu = new TreeListMenu(this);
            void Add(TreeListStringId id, bool enabled, bool beginGroup, Action action)
            {
                var item = new DXMenuItem(TreeListLocalizer.Active.GetLocalizedString(id), null) { Tag = id, Enabled = enabled, BeginGroup = beginGroup };
                item.Click += (sender, e) =>
                {
                    var click = new TreeListMenuItemClickEventArgs(column, TreeListMenuType.Column, item);
                    TreeListMenuItemClick?.Invoke(this, click);
                    if (!click.Handled)
                    {
                        action();
                    }
                };
                menu.Items.Add(item);
            }
            bool sortable = OptionsCustomization.AllowSort && column.OptionsColumn.AllowSort;
            Add(TreeListStringId.MenuColumnSortAscending, sortable, false, () => { SortOnly(column, SortOrder.Ascending); });
            Add(TreeListStringId.MenuColumnSortDescending, sortable, false, () => { SortOnly(column, SortOrder.Descending); });
            Add(TreeListStringId.MenuColumnClearSorting, SortedColumnCount > 0, false, ClearSorting);
            Add(TreeListStringId.MenuColumnColumnCustomization, true, true, ColumnsCustomization);
            Add(TreeListStringId.MenuColumnBestFit, !column.OptionsColumn.FixedWidth, true, () => { column.BestFit(); LayoutChanged(); });
            Add(TreeListStringId.MenuColumnBestFitAllColumns, true, false, () => { BestFitColumns(); LayoutChanged(); });
            var showing = new PopupMenuShowingEventArgs(menu, TreeListMenuType.Column, column, point);
            PopupMenuShowing?.Invoke(this, showing);
            if (showing.Allow && OptionsMenu.EnableColumnMenu)
            {
                menu.Show(this, point);
            }
        }

        private void SortOnly(TreeListColumn column, SortOrder order)
        {
            m_sorts++;
            try
            {
                Columns.Where(c => c != column).ToList().ForEach(c => c.SortOrder = SortOrder.None);
                column.SortOrder = order;
            }
            finally
            {
                m_sorts--;
            }
            OnSortChanged();
        }

        /// <summary>Shows the customization form (the hidden columns) beside the tree list.</summary>
        public void ColumnsCustomization()
        {
            if (m_customization == null || m_customization.IsDisposed)
            {
                m_customization = CreateCustomizationForm();
                m_customization.FormClosed += (sender, e) => m_customization = null;
            }
            Point corner = PointToScreen(new Point(ClientSize.Width, 0));
            m_customization.Location = new Point(corner.X - m_customization.Width, corner.Y);
            m_customization.Show(FindForm());
        }

        public void DestroyCustomization()
        {
            m_customization?.Close();
            m_customization?.Dispose();
            m_customization = null;
        }

        protected virtual TreeListCustomizationForm CreateCustomizationForm() => new TreeListCustomizationForm(this, Handler);
    }
}
