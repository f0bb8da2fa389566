/*
 * A list-view model item holds rows in Items, a column definition, a header row and a WPF
 * ListCollectionView that groups and sorts the rows. PostCreated wires these together: it builds
 * the collection view over the rows, creates one header item per column and applies the default
 * sort. Row, cell, active-row and header events are forwarded through the root panel's
 * fire_NotifyEvent. Column widths and sort descriptions are saved to and restored from a persist
 * depot as delimited strings. Sorting restored in SetUIStates and every later EnableSorting call
 * use ListCollectionView, which PostCreated assigns, and ColumnDefinition must be set before
 * PostCreated runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

using Autodesk.UIModel.Events;
using Autodesk.UIModel.Preset;
using static Autodesk.UIModel.UIMItem_Extensions;

namespace Autodesk.UIModel
{
    [Class(Name = "UIMListView")]
    public class UIMListView : UIMComplexItem, UIMCmdTarget
    {
        /// <summary>
        /// Header captions copied from the meta in SetupUI; PostCreated reads them by column
        /// position, and while this is null every generated header item gets an empty text.
        /// </summary>
        List<string> _HeaderTexts;
        public override Boolean RememberStates { get; set; } = true;
        private UIMListViewItemFactory _ItemFactory;
        public DataTemplateSelector ItemTemplateSelector { get; set; }

        /// <summary>
        /// Created on first read; assigning null makes the next read create a fresh default
        /// factory.
        /// </summary>
        public UIMListViewItemFactory ItemFactory
        {
            get {
                if (_ItemFactory == null) {
                    _ItemFactory = new UIMListViewItemFactory();
                }
                return _ItemFactory;
            }
            set { _ItemFactory = value; }
        }

        /// <summary>
        /// The grid view's column objects; InitializeColumnResource may swap this for another list
        /// view's instance, so width changes then show in both lists.
        /// </summary>
        public GridViewColumnCollection GridViewColumnResource { get; set; } = new GridViewColumnCollection();
        public Boolean ShareGridViewColumnResource { get; set; } = true;
        public Boolean Align1stColumnWithOtherUIMListView { get; set; } = true;
        /// <summary>
        /// Keys under which column widths and sort descriptions are stored in the persist depot.
        /// </summary>
        private String ColumnWidthProperty = "ColumnWidthProperty";
        private String SortedColumnsProperty = "SortedColumns";

        public UIMListView()
        {
            Template = UITemplate.ListViewDefault;
            // Keeps ActiveItem and ActiveCol consistent when rows are reset or the list empties.
            Items.CollectionChanged += Items_CollectionChanged;
            UIMBinding.UIMItemBindingUtil.CreateDefaultBindings(this);
            this.ItemTemplateSelector = new UIMItemTemplateSelector();
        }

        /// <summary>
        /// The meta's header names are copied with ToList, so later changes to the meta's
        /// collection do not reach this list.
        /// </summary>
        public override void SetupUI(UIMItemMeta meta)
        {
            base.SetupUI(meta);
            var m = meta as UIMListViewMeta;

            if (m != null && m.HeaderNames != null) {
                _HeaderTexts = m.HeaderNames.ToList();
            }
        }

        /// <summary>
        /// Widths are saved as one comma-joined string, for example "37,31.5,31.5", and sorts as
        /// "column,isAscending" pairs joined by ';', for example "0,True;2,False". Neither property
        /// is set when there are no columns or no active sorts.
        /// </summary>
        public override void GetUIStates(IPersistDepot depot)
        {
            List<string> strs = new List<string>();
            if (GridViewColumnResource.Count != 0) {
                foreach (GridViewColumn col in GridViewColumnResource) {
                    // Invariant culture keeps '.' as the decimal mark; a ',' decimal mark would
                    // collide with the list separator that SetUIStates splits on.
                    strs.Add(col.Width.ToString(CultureInfo.InvariantCulture));
                }
                string resStr = String.Join(",", strs.ToArray());
                depot.SetProperty(ColumnWidthProperty, resStr);
            }

            List<string> sortDescStrs = new List<string>();
            foreach (var desc in ColumnDefinition.CurrentSortDescs) {
                Boolean isOrderAscending = desc.Order == UIMListViewColumnDefinition.SortDesc.EOrder.Ascending;
                // Boolean.ToString gives "True" or "False", which Boolean.TryParse in SetUIStates
                // reads back.
                sortDescStrs.Add(String.Join(",", desc.Column.ToString(), isOrderAscending.ToString()));
            }
            if (sortDescStrs.Count > 0) {
                depot.SetProperty(SortedColumnsProperty, String.Join(";", sortDescStrs.ToArray()));
            }
        }

        public override void SetUIStates(IPersistDepot depot)
        {
            // Columns must exist before saved widths can be applied to them; this is a no-op when
            // they are already built.
            InitializeColumnResource();

            string tmp = depot.GetProperty(ColumnWidthProperty);
            if (!String.IsNullOrEmpty(tmp)) {
                List<string> strs = new List<string>(tmp.Split(','));
                // Widths are applied only when the saved count equals the current column count, so
                // a list saved with a different column layout is ignored as a whole. A non-numeric
                // entry makes Double.Parse throw.
                if (strs.Count == GridViewColumnResource.Count) {
                    for (int i = 0; i < GridViewColumnResource.Count; i++) {
                        GridViewColumnResource[i].Width = Double.Parse(strs[i], CultureInfo.InvariantCulture);
                    }
                }
            }

            string sortDescStr = depot.GetProperty(SortedColumnsProperty);
            if (!String.IsNullOrEmpty(sortDescStr)) {
                var sortDescs = new List<UIMListViewColumnDefinition.SortDesc>();

                // Each entry is checked on its own and malformed ones are skipped, so
                // "1,True;x,False" restores only an ascending sort on column 1.
                foreach (var singleSortDescStr in sortDescStr.Split(';')) {
                    var sortDescStrs = new List<string>(singleSortDescStr.Split(','));
                    int columnIndex;
                    Boolean isOrderAscending;
                    if (sortDescStrs.Count == 2 && int.TryParse(sortDescStrs[0], out columnIndex)
                        && Boolean.TryParse(sortDescStrs[1], out isOrderAscending)) {
                        var order = isOrderAscending ? UIMListViewColumnDefinition.SortDesc.EOrder.Ascending
                                    : UIMListViewColumnDefinition.SortDesc.EOrder.Descending;
                        sortDescs.Add(new UIMListViewColumnDefinition.SortDesc(columnIndex, order));
                    }
                }

                if (sortDescs.Count > 0) {
                    // EnableSorting drops the whole list if any restored column index is out of
                    // range.
                    EnableSorting(sortDescs);
                }
            }
        }

        public override void PostCreated()
        {
            base.PostCreated();
            // The data-item collection is set up before the collection view is taken over _Items
            // and before header items are built.
            ColumnDefinition.SetupDataItemCollection();
            // Assigning through the property setter also subscribes to the view's changes, which
            // recompute row splitters.
            ListCollectionView = CollectionViewSource.GetDefaultView(_Items) as ListCollectionView;
            // Rows are grouped by their "Group" property value in the view.
            ListCollectionView.GroupDescriptions.Add(new PropertyGroupDescription("Group"));
            ColumnDefinition.Parent = this;
            for (int i = 0; i < ColumnDefinition.Items.Count; i++) {
                UIMItem item;
                // A header override item from the column definition is used as-is; otherwise a
                // sort button or a plain label is created, depending on the column's
                // ShowSortButton flag.
                UIMItem overrideHeaderItem = UIMListViewColumnDefinition.GetHeaderItemOverride(ColumnDefinition.Items[i]);
                if (overrideHeaderItem != null) {
                    item = overrideHeaderItem;
                } else {
                    if (UIMListViewColumnDefinition.GetShowSortButton(ColumnDefinition.Items[i])) {
                        item = new UIMListViewHeaderButton();
                    } else {
                        item = new UIMLabel() { ShowInContent = true };
                    }
                    if (_HeaderTexts != null && i < _HeaderTexts.Count) {
                        item.Text = _HeaderTexts[i];
                    } else {
                        item.Text = "";
                    }
                    // Generated ids combine the list id and the caption, e.g. list "List1" with
                    // caption "Name" gives "List1_Name".
                    item.Id = Id + "_" + item.Text;
                }
                Header.Items.Add(item);
            }
            CreateTestData();
            // Default sorting runs last because UpdateHeaderButtons reads the header items added
            // above.
            ApplyDefaultSorting();
        }

        /// <summary>
        /// Create the grid view columns from the column definition
        /// </summary>
        public void InitializeColumnResource()
        {
            // Once built, the columns are kept; SetColumnVisibility clears them to force this
            // method to rebuild.
            if (GridViewColumnResource.Count > 0) {
                //Already initialized
                return;
            }
            UIMListViewColumnDefinition colDef = ColumnDefinition;
            UIMCmdPanel root = this.GetRoot();
            UIMListView otherListView = null;
            // Looks under the same root for another list view with the same number of columns, a
            // different column definition object and already-built columns. If one is found, its
            // collection instance is adopted, so clearing it, as SetColumnVisibility does, empties
            // it for both lists.
            if (ShareGridViewColumnResource) {
                otherListView = root.FindItem(x => x is UIMListView
                        && ((UIMListView)x).ColumnDefinition.Items.Count == colDef.Items.Count
                        && ((UIMListView)x).ColumnDefinition != colDef && ((UIMListView)x).GridViewColumnResource.Count != 0) as UIMListView;
            }
            if (otherListView != null) {
                this.GridViewColumnResource = otherListView.GridViewColumnResource;
                return;
            }
            // The loop bound is ColumnCount while cells come from colDef.Items by the same index.
            for (int i = 0; i < colDef.ColumnCount; i++) {
                UIMItem headItem = colDef.Items[i];
                if (headItem.Visibility == Visibility.Visible) {
                    GridViewColumn col = new GridViewColumn();
                    col.Header = headItem.Text;
                    // Without defined widths the first column gets 37 and the rest split 63
                    // evenly, e.g. 4 columns give 37, 21, 21, 21; a single column keeps the
                    // GridViewColumn default width.
                    if (!colDef.IsWidthDefined) {
                        if (colDef.ColumnCount >= 2) {
                            col.Width = (i == 0) ? 37 : ((double)63) / (colDef.ColumnCount - 1);
                        }
                    } else {
                        col.Width = colDef.GetWidth(i);
                    }
                    // Each visible column's selector knows its column index so it can pick a
                    // template per cell.
                    col.CellTemplateSelector = new UIMListViewCellTemplateSelector() { ColumnIndex = i };
                    GridViewColumnResource.Add(col);
                } else {
                    // GridView don't support col.Visibility = hidden, set column width = 0 to make it hidden in GridView

                    GridViewColumn col = new GridViewColumn();
                    col.Header = headItem.Text;
                    col.Width = 0;
                    GridViewColumnResource.Add(col);
                }
            }
        }

        /// <summary>
        /// Create the data inorder to test on it
        /// </summary>
        public void CreateTestData()
        {
            UIMListViewItemFactory itemFactory = ItemFactory;
            // Test rows are created only when the current process name matches a fixed name,
            // ignoring case; Refresh rebuilds the view after the factory adds them.
            if (String.Compare(Process.GetCurrentProcess().ProcessName, "InvUIModelPropertyPanelViewer", true) == 0) {
                itemFactory.CreateTestData(this);
                ListCollectionView.Refresh();
            }
        }
	
        /// <summary>
        /// Visits the rows through the base traversal, then each column definition item and its
        /// header override; Header.Items are not visited here.
        /// </summary>
        public override void ForEach(Action<UIMItem> action)
        {
            base.ForEach(action);
            if (ColumnDefinition != null) {
                foreach (UIMItem item in ColumnDefinition.Items) {
                    item.ForEach(action);
                    UIMItem headerItem = UIMListViewColumnDefinition.GetHeaderItemOverride(item);
                    if (headerItem != null) {
                        headerItem.ForEach(action);
                    }
                }
            }
        }

        /// <summary>
        /// Search order is rows, then column definition items with their header overrides, then
        /// header items; the first match is returned, or null if none matches.
        /// </summary>
        public override UIMItem FindItem(Func<UIMItem, Boolean> predicate)
        {
            UIMItem item = base.FindItem(predicate);
            if (item != null) {
                return item;
            }
            if (ColumnDefinition != null) {
                foreach (UIMItem col in ColumnDefinition.Items) {
                    item = col.FindItem(predicate);
                    if (item != null) {
                        return item;
                    }
                    UIMItem headerItem = UIMListViewColumnDefinition.GetHeaderItemOverride(col);
                    if (headerItem != null) {
                        item = headerItem.FindItem(predicate);
                        if (item != null) {
                            return item;
                        }
                    }
                }
            }
            if (Header != null) {
                foreach (UIMItem col in Header.Items) {
                    item = col.FindItem(predicate);
                    if (item != null) {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// ForEachCell and FindCellItem limit traversal to the base items, the rows, skipping
        /// column definitions and header items.
        /// </summary>
        public void ForEachCell(Action<UIMItem> action)
        {
            base.ForEach(action);
        }
        public UIMItem FindCellItem(Func<UIMItem, Boolean> predicate)
        {
            return base.FindItem(predicate);
        }
        protected override void DisposeManagedResources()
        {
            // Unhooks the row-change handler, drops the column and view references, then disposes
            // the column definition and the header.
            Items.CollectionChanged -= Items_CollectionChanged;
            GridViewColumnResource = null;
            ListCollectionView = null;
            ColumnDefinition.Dispose();
            Header.Dispose();
            base.DisposeManagedResources();
        }
        /// <summary>
        /// Row indices are checked against Items; IsValidColumnIndex counts all column definition
        /// items, while IsValidDataColumnIndex counts only DataItems, the range the cell APIs use.
        /// </summary>
        public Boolean IsValidRowIndex(int index)
        {
            return index >= 0 && index < Items.Count;
        }

        Boolean IsValidColumnIndex(int index)
        {
            return index >= 0 && index < ColumnDefinition.Items.Count;
        }

        public Boolean IsValidDataColumnIndex(int index)
        {
            return index >= 0 && index < ColumnDefinition.DataItems.Count;
        }

        /// <summary>
        /// The list's notifications go on to its root panel, so its subscribers are the root's.
        /// </summary>
        public event EventHandler<UIMNotifyEventArgs> NotifyEvent
        {
            add { var root = this.GetRoot(); if (root != null) root.NotifyEvent += value; }
            remove { var root = this.GetRoot(); if (root != null) root.NotifyEvent -= value; }
        }
        /// <summary>
        /// Reads the root's setting, giving false when the list has no root.
        /// </summary>
        public Boolean EnableRoutingUnhandledKeyboardMessages => this.GetRoot()?.EnableRoutingUnhandledKeyboardMessages ?? false;

        public Boolean fire_NotifyEvent(EUIMNotifyCode code, UIMItem item, UIMItem cmdItem = null, UIMNotifyEventOutputBase output = null)
        {
            // A UIMItemBusy scope, such as the one in SetCellText, marks the list busy, and every
            // notification raised inside it is dropped.
            if (UIMItemBusyState.IsBusy(this)) { // If being busy, don't send notification to plugin
                return false;
            }

            // A null item or a notification the recursive blocker stops returns false without
            // forwarding anything.
            if (item == null || RecursiveMessageBlockerBase<UIMRecursiveMessageBlockerInfo>.ShouldBlockNotification(new UIMRecursiveMessageBlockerInfo(item, this, code))) {
                return false;
            }
            // A left click on a header sort button toggles sorting and is consumed; any other
            // header event goes to the root unchanged.
            if (item.Parent == Header) {
                if (code == EUIMNotifyCode.MouseLeftButtonDown) {
                    var headerBtn = item as UIMListViewHeaderButton;
                    if (headerBtn != null) {
                        OnHeaderButtonClicked(headerBtn);
                        return true;
                    }
                }
                this.GetRoot().fire_NotifyEvent(code, item, cmdItem, output);
                return true;
            }

            // A cell that asks to notify its container is reported as ListViewCellValueChanged,
            // with Value its row's index in Items and Parameter its position within that row.
            if (item.NeedNotifyContainer(code)) {
                var newOutput = new UIMNotifyEventParameterOutput<int, int>();
                newOutput.Value = Items.IndexOf(item.Parent);
                newOutput.Parameter = item.Parent.Items.IndexOf(item);
                this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.ListViewCellValueChanged, this, null, newOutput);
            } else {
                // Left clicks on other children are swallowed, while every other code is forwarded
                // to the root.
                if (code != EUIMNotifyCode.MouseLeftButtonDown) {
                    this.GetRoot().fire_NotifyEvent(code, item, cmdItem, output);
                }
            }
            return true;

        }

        /// <summary>
        /// return the UIMListViewItem if successfully inserted
        /// </summary>
        /// <param name="index"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        public UIMListViewItem InsertRow(int index, ref string[] values)
        {
            // The factory may refuse to create the row, in which case nothing is inserted and null
            // is returned.
            UIMListViewItem item = ItemFactory.CreateItem(this, ref values);
            if (item == null) {
                return null;
            }
            // Any index outside 0..Count-1 appends, e.g. with 3 rows an index of 5 or -1 adds at
            // position 3 and reports 3.
            if (!IsValidRowIndex(index)) {
                Items.Add(item);
                index = Items.Count - 1;
            } else {
                Items.Insert(index, item);
            }

            var arg = new UIMNotifyEventOutput<int>();
            arg.Value = index;
            // ListViewRowAdded is sent before SetValues, so handlers see the new row before its
            // values are filled in.
            this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.ListViewRowAdded, this, null, arg);
            ItemFactory.SetValues(item, ref values);
            return item;
        }

        /// <summary>
        /// Deletes a row of the item container.
        /// returns false if index is out of bounds.
        /// </summary>
        public Boolean DeleteRow(int index)
        {
            if (!IsValidRowIndex(index)) {
                return false;
            }

            // The row at the index is passed on through the UIMListViewItem overload.
            DeleteRow(Items[index] as UIMListViewItem);
            return true;
        }

        public Boolean DeleteRow(UIMListViewItem item)
        {
            // Clearing the active row first ends any cell edit and sends ListViewActiveRowChanged
            // before the row goes away.
            if (ActiveItem == item) {
                ActiveItem = null;
            }

            var arg = new UIMNotifyEventOutput<int>();
            // The index is taken before removal so the deleted event reports where the row was; no
            // event is sent if the row was not in Items.
            arg.Value = Items.IndexOf(item);
            var ret = Items.Remove(item);
            if (ret) {
                this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.ListViewRowDeleted, this, null, arg);
            }

            return ret;
        }

        public virtual void SetActiveRow(int index)
        {
            // Indices at or past the row count and the already active index are ignored; any
            // negative index clears the active row.
            if (index >= _Items.Count || ActiveItemIndex == index) {
                return;
            }

            if (index < 0) {
                ActiveItem = null;
            } else {
                // The open cell edit is closed before the active row moves.
                EndEdit();
                ActiveItem = Items[index] as UIMListViewItem;
            }
        }

        public void SetCellText(int iRow, int iCol, string text)
        {
            if (!IsValidRowIndex(iRow) || !IsValidDataColumnIndex(iCol)) {
                return;
            }

            // The busy scope drops notifications raised by the cell while its text changes, so
            // only the single ListViewCellValueChanged below is sent, even when the row is not a
            // UIMListViewItem.
            using (new UIMItemBusy(this)) {
                var item = _Items[iRow] as UIMListViewItem;
                if (item != null) {
                    item.SetItemText(iCol, text);
                }
            }
            var args = new UIMNotifyEventParameterOutput<int, int>();
            args.Value = iRow;
            args.Parameter = iCol;
            this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.ListViewCellValueChanged, this, null, args);
        }

        public void BeginEdit(int row, int col, Boolean bSetFocus = true)
        {
            if (!IsValidRowIndex(row) || !IsValidDataColumnIndex(col)) {
                return;
            }
            // Asking to edit the cell already in edit does nothing.
            if (ActiveCol == col && ActiveItemIndex == row) {
                return;
            }
            EndEdit();
            // The row is made active before ActiveCol is set, so the column index is pushed to the
            // new row rather than the old one.
            SetActiveRow(row);
            ActiveCol = col;

            UIMItem item = (Items[row] as UIMListViewItem).DataItems[col];
            // Only cells that can be activated in a container are marked active; focus moves to
            // the cell when requested either way.
            if (item.IsActivatableInContainer) {
                item.SetIsActive(true);
            }
            if (bSetFocus) {
                item.SetFocus(EUIType.PropertyPanel);
            }

            var args = new UIMNotifyEventParameterOutput<int, int>();
            args.Value = row;
            args.Parameter = col;

            this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.ListViewBeginEditCell, this, null, args);
        }

        ///<Summary>
        ///Stop editing table cell.
        /// </Summary> 
        public void EndEdit()
        {
            // Editing is open only while both an active row and an active column exist.
            if (ActiveItem == null) {
                return;  //table cell is not activated.
            }
            if (ActiveCol == -1) {
                return;
            }

            // Row and column are captured before ActiveCol is reset so the end event reports the
            // cell that was being edited.
            var args = new UIMNotifyEventParameterOutput<int, int>();
            args.Value = ActiveItemIndex;
            args.Parameter = ActiveCol;
            
            UIMItem item = ActiveItem.DataItems[ActiveCol];
            if (item.IsActivatableInContainer) {
                item.SetIsActive(false);
            }
            ActiveCol = -1;
            // If the edited cell held focus, focus moves to the list itself so it does not stay on
            // a deactivated cell.
            if (item.HasFocus(EUIType.PropertyPanel)) {
                SetFocus(EUIType.PropertyPanel);
            }
            this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.ListViewEndEditCell, this, null, args);
        }

        public void CellClicked(int row, int col)
        {
            // Row and column are forwarded without range checks.
            var args = new UIMNotifyEventParameterOutput<int, int>();
            args.Value = row;
            args.Parameter = col;

            this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.ListViewCellClicked, this, null, args);
        }

        public String GetCellText(int iRow, int iCol)
        {
            // Invalid indices and rows that are not UIMListViewItem both give an empty string.
            if (!IsValidRowIndex(iRow) || !IsValidDataColumnIndex(iCol)) {
                return "";
            }
            var item = _Items[iRow] as UIMListViewItem;
            if (item != null) {
                return item.GetItemText(iCol);
            }
            return "";
        }

        private void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            root_Fire_NotifyEvent(EUIMNotifyCode.MouseLeftButtonDown, null, null);
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A reset clears the active row, which sends ListViewActiveRowChanged; an empty list
            // also resets the active column to -1.
            if (e.Action == NotifyCollectionChangedAction.Reset) {
                ActiveItem = null;
            }
            if (Items.Count == 0) {
                ActiveCol = -1;
            }
        }

        /// <summary>
        /// Any change in the collection view, including re-sorting, recomputes the row splitters.
        /// </summary>
        private void UIMListView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ResetItemsSplitterVisibility();
        }

        /// <summary>
        /// Only the first column flagged to show splitters is used.
        /// </summary>
        private void ResetItemsSplitterVisibility()
        {
            if (ColumnDefinition == null) {
                return;
            }
            foreach (UIMItem item in ColumnDefinition.Items) {
                if (UIMListViewColumnDefinition.GetShowSplitter(item)) {
                    ResetItemsSplitterVisibility(ColumnDefinition.Items.IndexOf(item));
                    break;
                }
            }
        }

        /// <summary>
        /// Walks visible rows in view order and shows a row's splitter only when its text in the
        /// column differs from the previous visible row's. For texts A, A, B, B, C this gives
        /// Collapsed, Collapsed, Visible, Collapsed, Visible; the first row is always Collapsed.
        /// </summary>
        private void ResetItemsSplitterVisibility(int nColumnIndex)
        {
            if (nColumnIndex < 0 || nColumnIndex >= ColumnDefinition.Items.Count) {
                return;
            }

            String prevString = null;
            foreach (UIMListViewItem item in ListCollectionView) {
                if (item == null || item.Visibility != Visibility.Visible) {
                    continue;
                }
                var str = item.GetItemText(nColumnIndex);
                if (prevString == null || str == prevString) {
                    item.RowSplitterVisibility = Visibility.Collapsed;
                } else {
                    item.RowSplitterVisibility = Visibility.Visible;
                }
                prevString = str;
            }
        }

        /// <summary>
        /// With disposing set, the active row, hovering row, header and column definition are
        /// disposed before the base class runs.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing) {
                // Managed resources release.
                if (_activeItem != null) {
                    _activeItem.Dispose();
                }
                if (_hoveringItem != null) {
                    _hoveringItem.Dispose();
                }

                if (_Header != null) {
                    _Header.Dispose();
                }
                if (_columnDefinition != null) {
                    _columnDefinition.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Name sent in property-change notifications for ActiveItem.
        /// </summary>
        public const String ActiveItemPropertyName = "ActiveItem";
		private UIMListViewItem _activeItem = null;
		public UIMListViewItem ActiveItem {
            get {
                return _activeItem;
            }

            internal set {
                if (_activeItem != value) {
                    // The previous row's index is captured before the change, so
                    // ListViewActiveRowChanged reports the row being left, or -1 if there was
                    // none.
                    var outputArgs = new UIMNotifyEventOutput<int>() { Value = ActiveItemIndex };

                    if (_activeItem != null) {
                        // The old row's cell edit is ended and the row is deactivated before the
                        // new row is set.
                        EndEdit();
                        _activeItem.IsActive = false;
                    }
                    SetActiveItem(value);
                    _NotifyPropertyChanged(ActiveItemPropertyName);
                    this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.ListViewActiveRowChanged, this, null, outputArgs);
                }
            }
        }

        /// <summary>
        /// Stores the new row and marks it active; null leaves no row active.
        /// </summary>
        protected virtual void SetActiveItem(UIMListViewItem item)
        {
            _activeItem = item;
            if (item != null) {
                item.IsActive = true;
            }
        }

        /// <summary>
        /// Position in Items, the model order, not the sorted order of the view; -1 when no row is
        /// active.
        /// </summary>
        public int ActiveItemIndex {
            get {
                if (ActiveItem == null) {
                    return  -1;
                }
                return Items.IndexOf(ActiveItem);
            }
        }

        /// <summary>
        /// A change of hovered row raises MouseEnter through root_Fire_NotifyEvent; setting the
        /// same row again does nothing.
        /// </summary>
        private UIMListViewItem _hoveringItem = null;
		public UIMListViewItem HoveringItem {
            get {
                return _hoveringItem;
            }

            internal set {
                if (_hoveringItem != value) {
                    _hoveringItem = value;
                    root_Fire_NotifyEvent(EUIMNotifyCode.MouseEnter, null, null);
                }
            }
        }

        public int HoveringItemIndex {
            get {
                if (_hoveringItem == null) {
                    return -1;
                }
                return Items.IndexOf(_hoveringItem);
            }
        }

        /// <summary>
        /// -1 means no cell is in edit; the setter mirrors each change onto the active row's
        /// ActiveColumnIndex.
        /// </summary>
        int _activeCol = -1;
        public int ActiveCol {
            get { return _activeCol; }
            set {
                if (_activeCol != value) {
                    _activeCol = value;
                    if (ActiveItem != null) {
                        ActiveItem.ActiveColumnIndex = _activeCol;
                    }
                }
            }

        }

        bool _HasHeader;
        public const String HasHeaderPropertyName = "HasHeader";
        /// <summary>
        /// Raises a HasHeader property change only when the value actually changes.
        /// </summary>
        public bool HasHeader {
            get { return _HasHeader; }
            set {
                if (_HasHeader != value) {
                    _HasHeader = value;
                    _NotifyPropertyChanged(HasHeaderPropertyName);
                }
            }
        }

        /// <summary>
        /// Created on first read with this list as parent; fire_NotifyEvent compares item.Parent
        /// with Header to recognise header items.
        /// </summary>
        UIMListViewHeader _Header;
        public UIMListViewHeader Header {
            get {
                if (_Header == null) {
                    _Header = new UIMListViewHeader();
                    _Header.Parent = this;
                }
                return _Header;
            }
            private set {
                _Header = value;
            }
        }

        ListCollectionView _listCollectionView;
        /// <summary>
        /// The setter moves the CollectionChanged subscription from the old view to the new one.
        /// </summary>
        public ListCollectionView ListCollectionView {
            get { return _listCollectionView; }
            private set {
                if (_listCollectionView != value) {
                    if (_listCollectionView != null) {
                        ((INotifyCollectionChanged)_listCollectionView).CollectionChanged -= UIMListView_CollectionChanged;
                    }
                    _listCollectionView = value;
                    if (_listCollectionView != null) {
                        ((INotifyCollectionChanged)_listCollectionView).CollectionChanged += UIMListView_CollectionChanged;
                    }
                }
            }
        }

        UIMListViewColumnDefinition _columnDefinition;
        /// <summary>
        /// Null assignments are ignored; an accepted definition gets this list as its parent before
        /// it is stored.
        /// </summary>
        public UIMListViewColumnDefinition ColumnDefinition {
            get { return _columnDefinition; }
            set {
                if (value != null) {
                    value.Parent = this;
                    _columnDefinition = value;
                }
            }
        }

        /// <summary>
        /// Out-of-range indices report not visible.
        /// </summary>
        public Boolean IsColumnVisible(int colIdx)
        {
            if (!IsValidColumnIndex(colIdx)) {
                return false;
            }
            return ColumnDefinition.Items[colIdx].Visibility == Visibility.Visible;
        }

        public int GetRowCount()
        {
            return Items.Count;
        }

        public int GetColumnCount()
        {
            return ColumnDefinition.Items.Count;
        }

        /// <summary>
        /// Counter starting at 0; NextRowId returns the current value and then increments, giving
        /// 0, 1, 2, and CurrentRowId returns the value the next call will give without advancing
        /// it.
        /// </summary>
        int _nextRowId;
        /// <summary>
        /// Get the current row Id
        /// Use the property Row.Id to set the row Id
        /// </summary>
        /// <returns></returns>
        public int CurrentRowId()
        {
            return _nextRowId;
        }

        /// <summary>
        /// Get the NEXT id. And the internal _nextRowId will automatically increased.
        /// </summary>
        /// <returns>The id number.</returns>
        public int NextRowId()
        {
            int id = _nextRowId;
            _nextRowId++;
            return id;
        }

        ContextMenu _menu;
        /// <summary>
        /// Built on first read with the module's context-menu style, this list as data context and
        /// placement at the mouse pointer.
        /// </summary>
        public ContextMenu Menu {
            get {
                if (_menu == null) {
                    _menu = new ContextMenu();
                    _menu.Style = Module.StylesResource["UIMContextMenuStyle"] as Style;
                    _menu.DataContext = this;
                    _menu.Placement = PlacementMode.MousePoint;
                }
                return _menu;
            }
            set { _menu = value; }
        }

        /// <summary>
        /// A selected context menu item is reported with the active row index as Value and the
        /// active column as Parameter.
        /// </summary>
        protected override void _MenuItemSelectedCmd(object parameter)
        {
            var contextItem = parameter as UIMContextMenuItem;
            if (contextItem != null) {
                var outputArgs = new UIMNotifyEventParameterOutput<int, int>() { Value = ActiveItemIndex, Parameter = ActiveCol };
                this.GetRoot().fire_NotifyEvent(EUIMNotifyCode.ContextMenuItemSelected, this, contextItem, outputArgs);
            }
        }

        public void EnableSorting(List<UIMListViewColumnDefinition.SortDesc> sortDescs)
        {
            // One out-of-range column rejects the whole list, and the current sorting stays as it
            // was.
            foreach (var desc in sortDescs) {
                if (desc.Column < 0 || desc.Column >= ColumnDefinition.Items.Count) {
                    return;
                }
            }
            var comparison = ColumnDefinition.EnableSorting(sortDescs);
            // The column definition supplies the comparison, which is wrapped as the comparer the
            // view needs for CustomSort; header buttons are then refreshed to show the new order.
            ListCollectionView.CustomSort = Comparer<UIMListViewItem>.Create(comparison);
            UpdateHeaderButtons();
        }

        public void ClearSorting()
        {
            // Clears the definition's sorts and the view's comparer, then resets every header
            // button to no order.
            ColumnDefinition.ClearSorting();
            ListCollectionView.CustomSort = null;
            UpdateHeaderButtons();
        }

        public void SetCustomSorting(int column, Boolean customSorting)
        {
            if (column < 0 || column >= ColumnDefinition.Items.Count) {
                return;
            }

            // The view is refreshed only when the definition reports a change and the column is
            // currently part of the sort.
            if (ColumnDefinition.SetCustomSorting(column, customSorting)
                && ColumnDefinition.CurrentSortDescs.Find(s => s.Column == column) != null) {
                ListCollectionView.Refresh();
            }
        }

        void OnHeaderButtonClicked(UIMListViewHeaderButton headerBtn)
        {
            // The header position is the column index because PostCreated adds one header item per
            // column in order.
            var column = Header.Items.IndexOf(headerBtn);
            if (column == -1) {
                return;
            }

            var sortDesc = ColumnDefinition.CurrentSortDescs.Find(s => s.Column == column);
            // Clicking an unsorted column replaces all sorts with an ascending sort on that
            // column. Clicking a sorted column flips its order in place and keeps the others, e.g.
            // [col 2 asc, col 0 desc] becomes [col 2 asc, col 0 asc].
            if (sortDesc == null) {
                EnableSorting(new List<UIMListViewColumnDefinition.SortDesc> { 
                    new UIMListViewColumnDefinition.SortDesc(column, UIMListViewColumnDefinition.SortDesc.EOrder.Ascending)});
            } else {
                sortDesc.Order = sortDesc.Order == UIMListViewColumnDefinition.SortDesc.EOrder.Ascending
                                ? UIMListViewColumnDefinition.SortDesc.EOrder.Descending
                                : UIMListViewColumnDefinition.SortDesc.EOrder.Ascending;
                EnableSorting(ColumnDefinition.CurrentSortDescs);
            }
        }

        void UpdateHeaderButtons()
        {
            // Each sort button shows its column's current order, or None when the column is not
            // sorted; header items that are not sort buttons are skipped.
            for (int col = 0; col < Header.Items.Count; col++) {
                var headerBtn = Header.Items[col] as UIMListViewHeaderButton;
                if (headerBtn != null) {
                    var sortDesc = ColumnDefinition.CurrentSortDescs.Find(s => s.Column == col);
                    if (sortDesc != null) {
                        switch (sortDesc.Order) {
                            case UIMListViewColumnDefinition.SortDesc.EOrder.Ascending:
                                headerBtn.Order = UIMListViewHeaderButton.EOrder.Ascending;
                                break;
                            case UIMListViewColumnDefinition.SortDesc.EOrder.Descending:
                                headerBtn.Order = UIMListViewHeaderButton.EOrder.Descending;
                                break;
                        }
                    } else {
                        headerBtn.Order = UIMListViewHeaderButton.EOrder.None;
                    }
                }
            }
        }

        public void ResortOnCellChange(UIMItem item)
        {
            // The column is the cell's position in its row; rows are re-sorted only when that
            // column is part of the current sort.
            var column = item.Parent.Items.IndexOf(item);
            if (ColumnDefinition.CurrentSortDescs.Find(s => s.Column == column) == null) {
                // no need to trigger sorting process
                return;
            }

            fire_ModelEvent(new ListViewPreSortArgs());
            // EditItem followed by CommitEdit makes the view reposition that one row under the
            // custom comparer.
            ListCollectionView.EditItem(item.Parent);
            ListCollectionView.CommitEdit();
            // simulate async action
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(
                delegate {
                    fire_ModelEvent(new ListViewPostSortArgs());
                }));
        }

        void ApplyDefaultSorting()
        {
            // Collects each column's index with its default-sort info, keeps only columns that
            // have one and orders them by Priority, e.g. column 3 at priority 0 and column 1 at
            // priority 1 give sorts on 3, then 1.
            var items = ColumnDefinition.Items.Select(item => new Tuple<int, UIMListViewColumnDefinition.SortedByDefaultInfo>(
                ColumnDefinition.Items.IndexOf(item), UIMListViewColumnDefinition.GetSorted(item)));
            var itemsWithSortInfo = items.Where(pair => pair.Item2 != null);
            var sortDescs = itemsWithSortInfo.OrderBy(pair => pair.Item2.Priority).Select(
                pair => new UIMListViewColumnDefinition.SortDesc(pair.Item1, pair.Item2.Order)).ToList();
            if (sortDescs.Count > 0) {
                EnableSorting(sortDescs);
            }
        }

        public override String[] GetExtraInfo(UIMItem child)
        {
            // A cell inside one of this list's rows gives ["0", row index, cell index]; a child of
            // a group owned by this list gives ["1", group id, child index]; anything else goes to
            // the base class.
            var cell = child.Parent as UIMListViewItem;
            if (cell != null && cell.ParentList == this) {
                var cellIdx = cell.GetItemIndex(child);
                var rowIdx = Items.IndexOf(cell);
                return new [] { 0.ToString(), rowIdx.ToString(), cellIdx.ToString() };
            } else {
                var group = child.Parent as UIMListViewGroupItem;
                if (group != null && group.Parent == this) {
                    var idx = group.Items.IndexOf(child);
                    return new [] { 1.ToString(), group.Id, idx.ToString() };
                } else {
                    return base.GetExtraInfo(child);
                }
            }
        }

        /// <summary>
        /// Invalid indices are ignored; hiding sets Collapsed, and only an actual change clears and
        /// rebuilds the grid columns so the hidden column gets width 0.
        /// </summary>
        public void SetColumnVisibility(int colIdx, Boolean visible)
        {
            if (!IsValidColumnIndex(colIdx)) {
                return;
            }
            var colItem = ColumnDefinition.Items[colIdx];
            var visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            if (colItem.Visibility != visibility) {
                colItem.Visibility = visibility;
                GridViewColumnResource.Clear();
                InitializeColumnResource();
            }
        }
    }
}
