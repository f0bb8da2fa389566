/*
 * Presents a UIMListView model, taken from the DataContext, as a WPF ListBox whose item containers
 * are UIMListViewItemControl rows. On each arrange, the grid view column widths are recomputed
 * from the model's column definition. On a DataContext change, the model's events are hooked so
 * focus requests and sort notifications reach the control; focus and editor selection are saved at
 * pre-sort and restored at post-sort. Up and Down move the model's active row in view order. The
 * automation peer adds group expander details and row buttons to the children it reports,
 * UIMThumbControl resizes columns by drag, and UIMRowAffectingButton marks its row while hovered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Automation;
using System.Windows.Automation.Peers;

using Autodesk.UIModel.FloatingRvec;
using Autodesk.UIModel.Events;
using Autodesk.UiaSupport;
using Autodesk.UIModel.Util;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Reports list content to UI Automation: items get UIMListViewItemControlAutomationPeer peers,
    /// group items receive an AutomationId and Name from their expander header, and buttons inside
    /// the named row presenters are appended as extra children.
    /// </summary>
    public class UIMListViewControlAutomationPeer : System.Windows.Automation.Peers.ListBoxAutomationPeer
    {
        /// <summary>
        /// Name of the GridViewRowPresenter elements whose buttons GetChildrenCore exposes as
        /// automation children.
        /// </summary>
        private string TargetGridViewRowPresenterName = "hrp";

        public UIMListViewControlAutomationPeer(UIMListViewControl owner) : base(owner)
        {
        }

        protected override ItemAutomationPeer CreateItemAutomationPeer(object item)
        {
            return new UIMListViewItemControlAutomationPeer(item, this);
        }

        /// <summary>
        /// Receives each button peer found; returning true stops the whole search.
        /// </summary>
        private delegate bool IteratorCallback(AutomationPeer peer);
        // We need to iterate the visual tree inside the control to find anchor button.
        private static bool IterateToFindButtonBaseInGridViewRowPresenter<T>(DependencyObject parent, string childName, IteratorCallback callback) where T : FrameworkElement
        {
            // Depth-first walk of the visual tree below parent. The result becomes true once a
            // callback asks to stop; the loop condition then skips the remaining siblings, and
            // each caller up the recursion stops as well.
            bool isCanceled = false;
            if (parent == null)
            {
                return isCanceled;
            }

            AutomationPeer peer = null;
            int children = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; (i < children) && !isCanceled; i++)
            {
                // Children that are not FrameworkElements become null here and end that branch at
                // the null check, so their subtrees are not searched.
                FrameworkElement element = VisualTreeHelper.GetChild(parent, i) as FrameworkElement;
                // A child matches when it is of type T and its Name equals childName, or when
                // childName is null or empty, in which case any T matches.
                if (element != null && (element is T))
                {
                    if (element.Name.Equals(childName) || string.IsNullOrEmpty(childName))
                    {
                        // A matching button that yields a peer is reported, and its own subtree is
                        // not searched further.
                        if (element is System.Windows.Controls.Primitives.ButtonBase)
                        {
                            peer = UIElementAutomationPeer.CreatePeerForElement(element);
                            if (peer != null)
                            {
                                isCanceled = callback(peer);
                                continue;
                            }
                        }

                        // Even if it is not required target or ButtonBase, we go deeper in the visual tree.
                        isCanceled = IterateToFindButtonBaseInGridViewRowPresenter<System.Windows.Controls.Primitives.ButtonBase>(element, null, callback);
                        continue;
                    }
                }

                // Non-matching children are searched with the same type and name, so presenters
                // nested at any depth are found.
                isCanceled = IterateToFindButtonBaseInGridViewRowPresenter<T>(element, childName, callback);
            }
            return isCanceled;
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            // The base may return null, so an empty list is used instead. The group and button
            // handling below can then still run, and the result is never null.
            var children = base.GetChildrenCore();
            if (children == null)
            {
                children = new List<AutomationPeer>();
            }

            foreach (AutomationPeer peer in children)
            {
                // Only group item peers get extra handling; other peers are returned unchanged.
                GroupItemAutomationPeer gPeer = peer as GroupItemAutomationPeer;
                // GroupItemAutomationPeer is found.
                if (gPeer != null)
                {
                    GroupItem groupItem = gPeer.Owner as GroupItem;
                    // Looks through the GroupItem's direct visual children for a
                    // UIMListViewGroupExpander whose header is a UIMListViewGroupItem.
                    int groupChildren = VisualTreeHelper.GetChildrenCount(groupItem);
                    for (int j = 0; j < groupChildren; j++)
                    {
                        UIMListViewGroupExpander uim = VisualTreeHelper.GetChild(gPeer.Owner, j) as UIMListViewGroupExpander;
                        var listViewGroupItem = uim?.Header as UIMListViewGroupItem;
                        if (listViewGroupItem != null) {
                            // The AutomationId is built from the group item's Id, so an Id of 5
                            // gives PropertyPanel_5, the same format used for the list and its
                            // rows.
                            AutomationProperties.SetAutomationId(
                                groupItem,
                                string.Format("PropertyPanel_{0}", listViewGroupItem.Id));
                            // The Name is taken from the header's first item text and is left
                            // unset when the header has no items.
                            if (0 < listViewGroupItem.Items.Count) {
                                AutomationProperties.SetName(
                                    groupItem,
                                    listViewGroupItem.Items[0]?.Text);
                            }

                            // The expander peer raises its events as the group item peer, and
                            // GetChildren is called so its children are built now.
                            var expanderPeer = UIElementAutomationPeer.CreatePeerForElement(uim) as ExpanderAutomationPeer;
                            expanderPeer.EventsSource = gPeer;
                            expanderPeer.GetChildren();
                        }
                    }
                }
            }

            // Push Buttons for Add/Delete Row.
            UIMListViewControl owner = Owner as UIMListViewControl;
            if (owner != null)
            {
                // The callback adds each found button peer and returns false, so the walk never
                // stops early. Every button under the presenters named by
                // TargetGridViewRowPresenterName follows the base children.
                IterateToFindButtonBaseInGridViewRowPresenter<GridViewRowPresenter>(owner, TargetGridViewRowPresenterName,
                    (peer) =>
                    {
                        if (children == null)
                            children = new List<AutomationPeer>();
                        children.Add(peer);
                        return false;
                    });
                return children;
            }
            return children;
        }

        /// <summary>
        /// Returns PropertyPanel_ followed by the model's Id when the DataContext is a UIMListView,
        /// otherwise the base id.
        /// </summary>
        protected override string GetAutomationIdCore()
        {
            UIMListViewControl owner = Owner as UIMListViewControl;
            if (owner != null)
            {
                UIMListView p = owner.DataContext as UIMListView;
                if (p != null)
                {
                    return string.Format("PropertyPanel_{0}", p.Id);
                }
            }
            return base.GetAutomationIdCore();
        }

        protected override string GetClassNameCore()
        {
            return "UIMListViewControl";
        }
    }

    /// <summary>
    /// ArrangeOverride and OnPreviewKeyDown read the UIMListView in DataContext and do nothing when
    /// it is absent.
    /// </summary>
    public class UIMListViewControl : ListBox
    {
        /// <summary>
        /// Model events whose UIType differs from this value are ignored; it defaults to
        /// PropertyPanel.
        /// </summary>
        internal EUIType UIType { get; set; } = EUIType.PropertyPanel;

        /// <summary>
        /// Holds what ListViewPreSort captured about the focused cell so ListViewPostSort can
        /// restore it; ListViewPostSort clears it.
        /// </summary>
        private class SortRestoreContext
        {
            public UIMItem FocusedCellItem;
            /// <summary>
            /// Set only when the focused cell is a UIMEditor not hosted in the floating control;
            /// null means there is no selection to restore.
            /// </summary>
            public UIMEditorSelection? EditorSelection;
            /// <summary>
            /// True when the focused cell was shown in the floating rvec control. In that case
            /// focus is left alone and the control is reparented after the sort.
            /// </summary>
            public bool FloatingRvec;
        }
        private SortRestoreContext _SortRestoreContext;

        public UIMListViewControl()
        {
            this.SelectionMode = System.Windows.Controls.SelectionMode.Single;
            // These handlers are attached once for the control's lifetime, while model events are
            // hooked per DataContext in _Listview_DataContextChanged.
            this.DataContextChanged += _Listview_DataContextChanged;
            this.ContextMenuOpening += UIMListViewControl_ContextMenuOpening;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // We need to customize how to handle the keyboard operation.
            return new UIMListViewItemControl();
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new UIMListViewControlAutomationPeer(this);
        }

        // The ContextMenu's AutomationPeer cannot become a child of the UIMListViewControl
        // pattern, when expanding the first time it cannot collapse after clicking again.
        // weird because its not a bug when not using ListView's contextmenu.
        private void UIMListViewControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (this.ContextMenu != null)
                this.ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Recomputes every visible grid view column width to fill arrangeSize.Width before the
        /// base arrange. Fixed columns keep their fixed width, and the remainder is shared among
        /// unfixed columns in proportion to their current widths, capped by each column's maximum.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            UIMListView list = DataContext as UIMListView;
            if (list != null)
            {
                double totalWidth = arrangeSize.Width;
                if (list.Template == UITemplate.ListViewWithDetailState)
                {
                    // The detail template reserves expanderBtnWidth (15) for the expander button,
                    // so for a width of 300 only 285 is shared among columns.
                    totalWidth -= expanderBtnWidth;
                }
                if (list.GridViewColumnResource.Count > 0)
                {
                    int ncol = list.GridViewColumnResource.Count;
                    UIMListViewColumnDefinition columnDef = list.ColumnDefinition;
                    double availableWidth = totalWidth;
                    // availableWidth ends as the space left for unfixed columns and never goes
                    // below 0. widthCache tracks the full width still unassigned and caps every
                    // column during the final pass.
                    double widthCache = availableWidth;

                    // Precalculate widths that are already fixed.
                    for (int col = ncol - 1; col >= 0; col--)
                    {
                        if (columnDef.IsWidthFixed(col) && columnDef.IsColumnVisible(col))
                        {
                            double fixedWidth = columnDef.GetFixedWidth(col);
                            availableWidth = Math.Max(0, availableWidth - fixedWidth);
                        }
                    }

                    // Each index gets a weight: 0 for fixed or hidden columns, otherwise the
                    // column's current width. The definition's width is used instead when the
                    // current width is NaN (auto) or the definition declares widths. The weights
                    // sum to originalSum.
                    List<double> originalWidths = new List<double>();
                    double originalSum = 0;
                    for (int col = 0; col < ncol; col++)
                    {
                        if (!columnDef.IsWidthFixed(col) && columnDef.IsColumnVisible(col))
                        {
                            double originalWidth = list.GridViewColumnResource[col].Width;
                            if (double.IsNaN(originalWidth) || columnDef.IsWidthDefined)
                                originalWidth = columnDef.GetWidth(col);
                            originalSum += originalWidth;
                            originalWidths.Add(originalWidth);
                        }
                        else
                        {
                            originalWidths.Add(0);
                        }
                    }

                    // Now arrange unfixed widths.
                    for (int col = 0; col < ncol; col++)
                    {
                        // Hidden columns are skipped and keep their width. Each unfixed column
                        // takes its weight's share of what is left, then removes its weight and
                        // width from the remaining totals, so space one column cannot take because
                        // of its maximum passes to later unfixed columns. Example: width 300, a
                        // fixed column of 100 first, unfixed weights 50 and 150. Available is 200,
                        // the first gets 50/200*200 = 50, leaving 150 and weight 150, so the
                        // second gets 150/150*150 = 150.
                        if (columnDef.IsColumnVisible(col))
                        {
                            GridViewColumn column = list.GridViewColumnResource[col];
                            if (columnDef.IsWidthFixed(col))
                            {
                                double fixedWidth = columnDef.GetFixedWidth(col);
                                // A fixed column is shrunk to the unassigned width when the total
                                // is too small for it.
                                column.Width = Math.Min(widthCache, fixedWidth);
                            }
                            else
                            {
                                double percentage = originalWidths[col] / originalSum;
                                originalSum -= originalWidths[col];
                                double newwdith = Math.Min(widthCache, percentage * availableWidth);
                                column.Width = Math.Min(newwdith, columnDef.GetMaxWidth(col));
                                availableWidth -= column.Width;
                            }
                            widthCache -= column.Width;
                        }
                    }
                }
            }
            return base.ArrangeOverride(arrangeSize);
        }

        /// <summary>
        /// Subscribes to the model's ModelEvent; paired with _UnhookFocusEvent so that only the
        /// current DataContext drives this control.
        /// </summary>
        void _HookFocusEvent(UIMListView item)
        {
			item.ModelEvent += _Item_ModelEvent;
        }

        void _UnhookFocusEvent(UIMListView item)
        {
			item.ModelEvent -= _Item_ModelEvent;
        }

        /// <summary>
        /// Moves the ModelEvent subscription from the old model to the new one and initializes the
        /// new model's column resources. It then replaces this control's ContextMenu with the
        /// model's menu, or clears it when the model has none. A DataContext that is not a
        /// UIMListView only drops the old subscription and leaves the ContextMenu as it was.
        /// </summary>
        private void _Listview_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UIMListView oldItem = e.OldValue as UIMListView;
            UIMListView newItem = e.NewValue as UIMListView;
            if (oldItem != null)
            {
                _UnhookFocusEvent(oldItem);
            }
            if (newItem != null)
            {
                _HookFocusEvent(newItem);
                newItem.InitializeColumnResource();

                // Hook up context menu
                if (newItem.ContextMenu != null)
                {
                    MenuItemProperties.HookContextMenuToUIElement(newItem, this);
                    newItem.Menu.PlacementTarget = this;
                    // The model's Menu is shown with the items of its ContextMenu, placed relative
                    // to this control.
                    newItem.Menu.ItemsSource = newItem.ContextMenu.Items;
                    this.ContextMenu = newItem.Menu;
                }
                else
                {
                    this.ContextMenu = null;
                }
            }
        }

        /// <summary>
        /// Reacts to model events for this UIType: focus requests, and the pre-sort and post-sort
        /// pair that keeps the focused cell focused across a sort.
        /// </summary>
        private void _Item_ModelEvent(object sender, ModelEventArgs args)
        {
            if (args.UIType != UIType)
            {
                return;
            }
            switch (args.EventType)
            {
                case  EModelEventType.SetFocus:
                {
                    // SetFocus moves focus to the list control itself, not to a row or cell.
                    this.Focus();    
                }
                break;

                case EModelEventType.ListViewPreSort:
                {
                    // The focused cell is found through the keyboard-focused element's
                    // DataContext. When focus is not on a UIMItem, or the item is not a cell of
                    // this list, nothing is saved.
                    var focusedItem = (Keyboard.FocusedElement as FrameworkElement)?.DataContext as UIMItem;
                    if (focusedItem == null)
                        break;

                    UIMListView list = this.DataContext as UIMListView;
                    var focusedCellItem = list.FindCellItem(i => (i == focusedItem));
                    if (focusedCellItem == null)
                        break;

                    _SortRestoreContext = new SortRestoreContext
                    {
                        FocusedCellItem = focusedCellItem
                    };

                    // When the floating rvec control currently shows the focused cell, focus stays
                    // where it is and only the flag is recorded.
                    if(FloatingRvecControler.Instance.GetRvecControl()!=null && FloatingRvecControler.Instance.GetRvecControl().DataContext == focusedCellItem) {
                        _SortRestoreContext.FloatingRvec = true;
                    } else {
                        _SortRestoreContext.FloatingRvec = false;

                        var editor = focusedCellItem as UIMEditor;
                        if (editor != null)
                        {
                            _SortRestoreContext.EditorSelection = editor.Selection;
                        }
                        // Otherwise the editor selection is saved and keyboard focus is cleared
                        // before the sort; post-sort sets focus on the item again and restores the
                        // selection.
                        Keyboard.ClearFocus();
                    }
                }
                break;

                case EModelEventType.ListViewPostSort:
                {
                    if (_SortRestoreContext?.FocusedCellItem != null)
                    {
                        if (_SortRestoreContext.FloatingRvec)
                        {
                            // The floating control is reparented onto the UIMRvecControl in this
                            // list that is bound to the saved cell; when none is found after the
                            // sort, nothing is done.
                            var rvecControl = VisualTreeHelperEx.FindElementByData<UIMRvecControl>(this, _SortRestoreContext.FocusedCellItem);
                            if(rvecControl!=null) FloatingRvecControler.Instance.Reparent(rvecControl);
                        }
                        else
                        {
                            // Focus is requested through the model with the PropertyPanel UI type.
                            // The saved selection is applied afterwards only if the cell is a
                            // UIMEditor.
                            _SortRestoreContext.FocusedCellItem.SetFocus(EUIType.PropertyPanel);

                            if (_SortRestoreContext.EditorSelection.HasValue)
                            {
                                var editor = _SortRestoreContext.FocusedCellItem as UIMEditor;
                                if (editor != null)
                                {
                                    editor.Selection = _SortRestoreContext.EditorSelection.Value;
                                }
                            }
                        }

                    }
                    // The context is dropped after every post-sort, even when nothing was saved,
                    // so one sort's state is not applied to the next.
                    _SortRestoreContext = null;
                }
                break;
            }
        }


        /// <summary>
        /// Up and Down move the active row one step in ListCollectionView order, which is the order
        /// shown after sorting. The new item is then converted to its index in Items for
        /// SetActiveRow.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            var listView = DataContext as UIMListView;
            if (listView == null)
                return;

            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                int direction = (e.Key == Key.Up) ? -1 : +1;
                // Example: with the active item at view index 2 of 4, Down gives 3 and moves; at
                // index 3, Down gives 4 and the key is left unhandled. An active item not in the
                // view gives IndexOf -1, so Down selects view index 0 and Up is ignored.
                int caretColNo = listView.ListCollectionView.IndexOf(listView.ActiveItem) + direction;
                if (caretColNo >= 0 && caretColNo < listView.ListCollectionView.Count)
                {
                    UIElement focusedElement = Keyboard.FocusedElement as UIElement;
                    // Acts only when focus is on the list, a row container, or nowhere; a focused
                    // cell editor keeps the arrow keys.
                    if (focusedElement == null || focusedElement is UIMListViewControl || focusedElement is UIMListViewItemControl)
                    {
                        var newActiveItem = listView.ListCollectionView.GetItemAt(caretColNo) as UIMItem;
                        listView.SetActiveRow(listView.Items.IndexOf(newActiveItem));
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Width subtracted from the arranged width before columns are sized when the template is
        /// ListViewWithDetailState.
        /// </summary>
        static double expanderBtnWidth = 15;
    }

    /// <summary>
    /// Column splitter thumb whose drag resizes a column of the owning list by moving width to or
    /// from a later column, keeping the total width unchanged.
    /// </summary>
    public class UIMThumbControl : Thumb
    {
        public UIMThumbControl()
        {
            this.DragDelta += UIMThumbControl_DragDelta;
        }

        private void UIMThumbControl_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // The thumb's DataContext is a cell of the header row, and its position among its
            // parent's Items is the column index into GridViewColumnResource. The parent's parent
            // must be a UIMListView, or the drag is ignored.
            UIMItem item = this.DataContext as UIMItem;
            UIMComplexItem parent = item.Parent;
            int index = parent.Items.IndexOf(item);

            UIMListView list = parent.Parent as UIMListView;
            if (list==null) return;
            var gridView = list.GridViewColumnResource;

            // A drag is ignored when the new width would be at or below the column's minimum or
            // above its maximum.
            GridViewColumn col0 = gridView[index];
            // Span of thumb Drag is small.
            if (col0.Width + e.HorizontalChange <= list.ColumnDefinition.GetMinWidth(index)) {
                return;
            }

            // Span of thumb Drag is large.
            if (col0.Width + e.HorizontalChange > list.ColumnDefinition.GetMaxWidth(index)) {
                return;
            }

            // Search which column can change the width.
            int nextIndex = 0;
            // The partner is the first later column that stays above its own minimum after giving
            // up HorizontalChange. Example with minimum 30, widths 100, 40, 80 and a change of
            // +20: 40 > 50 fails, 80 > 50 holds, so the third column pays and the widths become
            // 120, 40, 60.
            for (nextIndex = index + 1; nextIndex < gridView.Count; nextIndex++) {
                if(gridView[nextIndex].Width > e.HorizontalChange + list.ColumnDefinition.GetMinWidth(nextIndex)) {
                    break;
                }
            }

            // There is no column whose width is changed.
            if(nextIndex == gridView.Count) {
                // No later column can pay for the change, so no width is modified.
                return;
            }

            col0.Width = col0.Width + e.HorizontalChange;
            gridView[nextIndex].Width = gridView[nextIndex].Width - e.HorizontalChange;

            //prevent hidden columns with width=0 from breaking the algorithm by accidental negative widthes.
            //not bothering to filter them, because it's super cheap and negative width of visible columns shouldn't happen.
            List<GridViewColumnCollection> cache = new List<GridViewColumnCollection>();
            // cache records the column collections already adjusted, starting with this list's
            // own, so Modify1stColumnWidth changes each collection at most once.
            cache.Add(gridView);
            // The first column with nonzero width counts as the first shown. Only a drag of that
            // column is copied to other lists that also opt into alignment.
            if (list.Align1stColumnWithOtherUIMListView) {
                List<GridViewColumn> cols = gridView.Where(c => c.Width != 0).ToList();
                int indexOfFirstShown = cols.Count > 0 ? gridView.IndexOf(cols[0]) : -1;

                // Changed width is belong to 1st column.
                if (index == indexOfFirstShown) {
                    // Every item ForEach visits under the root returned for this list is passed to
                    // Modify1stColumnWidth with the dragged column's new width.
                    var ui = UIMItem_Extensions.GetRoot(list);
                    // Search other UIMList widget and modify width of 1st column.
                    ui.ForEach(x => Modify1stColumnWidth(x, cache, col0.Width));
                }
            }
        }

        /// <summary>
        /// Sets another list's first shown column to width and takes the difference from its first
        /// later shown column that stays above ListViewColumnWidth.DEFAULT_MIN_COLUMN_WIDTH. Lists
        /// that have not opted into alignment, that are already in cache, or that show fewer than
        /// two columns are left unchanged. A list is added to cache before its columns are checked,
        /// so it is considered once even when no change is possible.
        /// </summary>
        private void Modify1stColumnWidth(UIMItem item, List<GridViewColumnCollection> cache, double width)
        {
            var list = item as UIMListView;
            if (list != null) {
                if (!list.Align1stColumnWithOtherUIMListView) {
                    return;
                }

                var gridView = list.GridViewColumnResource;
                if (cache.IndexOf(gridView) == -1) {
                    cache.Add(gridView);
                    List<GridViewColumn> cols = list.GridViewColumnResource.Where(c => c.Width != 0).ToList();

                    if (cols.Count >= 2) {
                        // A positive diff widens the first column and narrows the partner by the
                        // same amount; a negative diff does the reverse.
                        double diff = width - cols[0].Width;
                        int nextIndex = 1;
                        for (; nextIndex < cols.Count; nextIndex++) {
                            if (cols[nextIndex].Width > diff + ListViewColumnWidth.DEFAULT_MIN_COLUMN_WIDTH) {
                                break;
                            }
                        }

                        // There is no column whose width is changed.
                        if (nextIndex == cols.Count) {
                            return;
                        }

                        cols[0].Width = width;
                        cols[nextIndex].Width -= diff;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Button that sets IsRowAffectingButtonHovered on the enclosing UIMListViewItemControl while
    /// the pointer is over it; outside a row container it does nothing.
    /// </summary>
    public class UIMRowAffectingButton : Button
    {
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            var listViewItem = VisualTreeHelperEx.FindParent<UIMListViewItemControl>(this);
            if (listViewItem == null)
            {
                return;
            }
            listViewItem.IsRowAffectingButtonHovered = true;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            var listViewItem = VisualTreeHelperEx.FindParent<UIMListViewItemControl>(this);
            if (listViewItem == null)
            {
                return;
            }
            listViewItem.IsRowAffectingButtonHovered = false;
        }
    }

}
