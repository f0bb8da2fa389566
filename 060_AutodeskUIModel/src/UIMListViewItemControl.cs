/*
 * Row container of a UIMListView, with its automation peer. A mouse press resolves the clicked
 * model item, flips detail expansion, and then activates the row or starts editing a cell through
 * ClickOnRow. Keyboard focus that arrives while Tab or an arrow key is down goes through the same
 * path. Pointer hover sets the list's HoveringItem, which the peer's Toggle pattern also reads and
 * writes. Ctrl+Delete deletes a deletable row, and the plus keys invoke the row's add button.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Input;
using System.Windows.Controls;

using Autodesk.UIModel.Events;
using Autodesk.UiaSupport;
using Autodesk.UIModel.Util;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Automation peer for a row: its id and name come from the UIMListViewItem model, and the
    /// Toggle pattern reads and writes the parent list's HoveringItem.
    /// </summary>
    public sealed class UIMListViewItemControlAutomationPeer :
        System.Windows.Automation.Peers.ListBoxItemAutomationPeer,
        System.Windows.Automation.Provider.IToggleProvider
    {
        public UIMListViewItemControlAutomationPeer(object owner,
            SelectorAutomationPeer selectorAutomationPeer)
            : base(owner, selectorAutomationPeer)
        {
        }

        protected override string GetClassNameCore()
        {
            return "UIMListViewItemControl";
        }

        protected override string GetAutomationIdCore()
        {
            // An Id of 7 gives PropertyPanel_7; items that are not UIMListViewItem fall back to
            // the base id.
            UIMListViewItem p = Item as UIMListViewItem;
            if (p != null)
            {
                return string.Format("PropertyPanel_{0}", p.Id);
            }
            return base.GetAutomationIdCore();
        }

        protected override string GetNameCore()
        {
            UIMListViewItem p = Item as UIMListViewItem;
            if(p != null)
            {
                return p.Text;
            }
            return base.GetNameCore();
        }

        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Toggle)
                return this;

            return base.GetPattern(patternInterface);
        }

        void IToggleProvider.Toggle()
        {
            // Throws when disabled. Sets this row as HoveringItem when no row is hovered,
            // otherwise clears HoveringItem, even when the hovered row is a different one.
            if (!IsEnabled())
                throw new ElementNotEnabledException();

            UIMListViewItem p = Item as UIMListViewItem;
            if(p != null)
            {
                if (p.ParentList.HoveringItem == null)
                    p.ParentList.HoveringItem = p;
                else
                    p.ParentList.HoveringItem = null;
            }
        }

        ToggleState IToggleProvider.ToggleState
        {
            get
            {
                UIMListViewItem p = Item as UIMListViewItem;
                if(p != null)
                {
                    // On whenever any row of the parent list is hovered, not only this one; Off
                    // for items that are not UIMListViewItem.
                    return ConvertToToggleState(p.ParentList.HoveringItem != null);
                }
                return ConvertToToggleState(false);
            }
        }

        /// <summary>
        /// true maps to On, false to Off and null to Indeterminate.
        /// </summary>
        private static ToggleState ConvertToToggleState(bool? value)
        {
            if (value == true)
                return ToggleState.On;
            else if (value == false)
                return ToggleState.Off;
            else
                return ToggleState.Indeterminate;
        }
    }

    public class UIMListViewItemControl : ListBoxItem
    {
        /// <summary>
        /// Set while a UIMRowAffectingButton inside this row is under the pointer; defaults to
        /// false.
        /// </summary>
        public static readonly DependencyProperty IsRowAffectingButtonHoveredProperty =
            DependencyProperty.Register("IsRowAffectingButtonHovered", typeof(bool), typeof(UIMListViewItemControl), new PropertyMetadata(false));

        public bool IsRowAffectingButtonHovered
        {
            get { return (bool)GetValue(IsRowAffectingButtonHoveredProperty); }
            set { SetValue(IsRowAffectingButtonHoveredProperty, value); }
        }

        /// <summary>
        /// Runs on the preview of every mouse press without marking it handled, so the press still
        /// routes on to the child controls.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            UIMListViewItem row = DataContext as UIMListViewItem;
            if (row == null) {
                return;
            }

            // Presses that do not resolve to this row or one of its DataItems are ignored.
            UIMItem mousePickItem = UIMListViewUtil.GetClickItem(e, row);
            if (mousePickItem == null) {
                return;
            }
            // Expansion is toggled before, and independently of, row activation.
            UpdateExpandState(mousePickItem);
            UIMListView list = row.ParentList;

            // A press on the row itself activates it; a press on a cell activates only when the
            // column definition marks that column with ActivatesRow.
            if (mousePickItem is UIMListViewItem) {
                ClickOnRow(row, null, true);
            } else {
                int currentCol = row.GetItemIndex(mousePickItem);
                if (currentCol != -1 && UIMListViewColumnDefinition.GetActivatesRow(list.ColumnDefinition.DataItems[currentCol])) {
                    ClickOnRow(row, mousePickItem, true);
                }
            }
        }

        /// <summary>
        /// Flips IsExpanded for a detail row clicked directly when its ClickRowToExpand is set. For
        /// a clicked label, it flips the owning detail row without checking ClickRowToExpand.
        /// </summary>
        private static void UpdateExpandState(UIMItem mousePickItem)
        {
            UIMListViewItemWithDetail hitItem = null;
            if (mousePickItem is UIMListViewItemWithDetail i && i.ClickRowToExpand) {
                hitItem = i;
            } else if (mousePickItem is UIMLabel label) {
                if (label.Parent is UIMListViewItemWithDetail detail) {
                    hitItem = detail;
                }
            }
            if (hitItem != null) {
                hitItem.IsExpanded = !hitItem.IsExpanded;
            }
        }

        /// <summary>
        /// Ends any current edit, makes the row active, and starts editing the cell at its index in
        /// Items and its index in the row. BeginEdit receives true as its third argument.
        /// </summary>
        public static void EditCell(UIMListViewItem rowItem, UIMItem cellItem)
        {
            UIMListView list = rowItem.ParentList;
            list.EndEdit();
            list.ActiveCol = -1;
            list.ActiveItem = rowItem;
            list.BeginEdit(list.Items.IndexOf(rowItem), rowItem.GetItemIndex(cellItem), true);
        }

        /// <summary>
        /// Decides between starting a cell edit, activating the row, and forwarding the click to an
        /// already active row. Disabled cells, and rows in the selected state that are not active,
        /// are ignored.
        /// </summary>
        private static void ClickOnRow(UIMListViewItem rowItem, UIMItem cellItem, bool bFromMouseClick)
        {
            UIMListView list = rowItem.ParentList;
            // The active cell is the active row's DataItems entry at ActiveCol, or null when there
            // is no active row or the column index is not valid.
            UIMItem GetActiveCellItem()
            {
                if (list.ActiveItem != null && list.IsValidDataColumnIndex(list.ActiveCol))
                {
                    return list.ActiveItem.DataItems[list.ActiveCol];
                }
                return null;
            }

            if (cellItem != null && !cellItem.IsEnabled)
                return;
            if (rowItem.IsRowSelectedState && !rowItem.IsActive)
                return;

            // An activatable cell starts an edit unless it is already the active cell. BeginEdit
            // receives true only when the cell is reached by keyboard, not by a mouse click.
            if (cellItem != null && cellItem.IsActivatableInContainer)
            {
                if (cellItem != GetActiveCellItem())
                {
                    list.EndEdit();
                    list.ActiveCol = -1;
                    list.ActiveItem = rowItem;
                    list.BeginEdit(list.Items.IndexOf(rowItem), rowItem.GetItemIndex(cellItem), !bFromMouseClick);
                }
            }
            else
            {
                // Any other press activates the row the first time and is passed to CellClicked
                // once the row is already active.
                if (rowItem != list.ActiveItem)
                {
                    list.EndEdit();
                    list.ActiveCol = -1;
                    list.ActiveItem = rowItem;
                }
                else
                {
                    list.CellClicked(list.Items.IndexOf(rowItem), rowItem.GetItemIndex(cellItem));
                }
            }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            UIMListViewItem row = DataContext as UIMListViewItem;
            if (row == null) {
                return;
            }

            // Hover is tracked on the list model, so only one row at a time is recorded as
            // hovered.
            row.ParentList.HoveringItem = row;
            // UIA support.
            if (UIASupport.IsUIARecordingEnabled && !(row is UIMListViewItemWithDetail))
            {
                // When UIA recording is on, the hover change is raised as a toggle event, except
                // for detail rows.
                UIASupport.RaiseUIAToggleEvent(this, true);
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            UIMListViewItem row = DataContext as UIMListViewItem;
            if (row == null) {
                return;
            }

            // Leaving clears HoveringItem whichever row it holds.
            row.ParentList.HoveringItem = null;
            // UIA support.
            if (UIASupport.IsUIARecordingEnabled && !(row is UIMListViewItemWithDetail))
            {
                UIASupport.RaiseUIAToggleEvent(this, false);
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            var listViewItem = DataContext as UIMListViewItem;
            if (listViewItem == null)
                return;
            var list = listViewItem.ParentList;
            if (list == null)
                return;
            // Ctrl+Delete, with any other modifiers as well, deletes the row when it is deletable
            // and marks the key handled.
            if (e.Key == Key.Delete && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) != 0 && listViewItem.Deletable)
            {
                list.DeleteRow(listViewItem);
                e.Handled = true;
            }
            // && binds tighter than ||, so the numeric keypad Add key acts with any modifiers
            // while OemPlus needs Shift. The key is not marked handled.
            if (e.Key == Key.Add || e.Key == Key.OemPlus && (e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0)
            {
                // The first visible, enabled button with the row add template runs its
                // ClickCommand with a null parameter when the command allows it.
                UIMButton addButton = listViewItem.FindItem(x => x is UIMButton button && button.Template == UITemplate.ListViewRowAddButtonDefault && button.Visibility == Visibility.Visible && button.IsEnabled) as UIMButton;
                if (addButton != null)
                {
                    var command = addButton.ClickCommand;
                    if (command != null && command.CanExecute(null))
                        command.Execute(null);
                }
            }
        }

        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // Only focus changes made while Tab or an arrow key is held, that is, during keyboard
            // navigation, activate the row; focus landing on the container itself is ignored.
            if (!(Keyboard.IsKeyDown(Key.Tab) ||
                Keyboard.IsKeyDown(Key.Up) || Keyboard.IsKeyDown(Key.Down) ||
                Keyboard.IsKeyDown(Key.Left) || Keyboard.IsKeyDown(Key.Right)))
                return;

            UIMListViewItem row = DataContext as UIMListViewItem;
            if (row == null)
                return;
            if (row.ParentList == null)
                return;

            if (this == (e.OriginalSource as UIElement)) {
                return;
            }

            // The newly focused element's DataContext gives the cell. ClickOnRow runs with
            // bFromMouseClick false inside a KeyboardFocusBlocker scope, so an activatable cell
            // gets BeginEdit with true.
            var cellItem = (e.OriginalSource as FrameworkElement)?.DataContext as UIMItem;
            using (new KeyboardFocusBlocker()) {
                ClickOnRow(row, cellItem, false);
            }
        }
    }
}
