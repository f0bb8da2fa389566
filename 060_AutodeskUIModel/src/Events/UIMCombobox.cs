/*
 * A combo box that serves the model item in its DataContext. It subscribes to the item's
 * ModelEvent and answers set-selection, focus and autocomplete requests, mostly through the
 * template's PART_EditableTextBox. Mouse-wheel steps skip separators and disabled entries while
 * the selector's notifications are held back, and keystrokes with the list closed go to the edit
 * box first. Keyboard focus within the control, or on the edit box's own context menu, sets the
 * selector's IsOperatingOn.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;


namespace Autodesk.UIModel.Events
{
    class UIMCombobox : ComboBox
    {
        #region Constructor.
        public UIMCombobox()
        {
            PreviewMouseWheel += new MouseWheelEventHandler(ComboBox_PreviewMouseWheel);
            DataContextChanged += _UIMCombobox_DataContextChanged;
        }
        #endregion

        #region Overridden.
        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);

            var adTextBox = _GetEditableTextBox();
            if (adTextBox != null)
                // Clear out the suggestions when the drop down opens
                adTextBox.IsAutoCompleteOpen = false;
        }
        #endregion

        #region Private Methods.

        private void _UIMCombobox_DataContextChanged(
            object sender,
            DependencyPropertyChangedEventArgs e)
        {
            UIMItem oldUIMItemObject = e.OldValue as UIMItem;
            UIMItem newUIMItemObject = e.NewValue as UIMItem;
            // Unhooking the old item before hooking the new one keeps exactly one item's events
            // routed here, and stops a replaced item from still driving this control.
            if (oldUIMItemObject != null)
                _UnhookModelEvent(oldUIMItemObject);
            if (newUIMItemObject != null)
                _HookModelEvent(newUIMItemObject);
        }

        private void _HookModelEvent(UIMItem item)
        {
            item.ModelEvent += _Item_ModelEvent;
        }

        private void _UnhookModelEvent(UIMItem item)
        {
            item.ModelEvent -= _Item_ModelEvent;
        }

        private void _Item_ModelEvent(object sender, ModelEventArgs args)
        {
            switch (args.EventType)
            {
                case EModelEventType.EditorSetSelection:
                    {
                        AdTextBox editTextBox = this._GetEditableTextBox();
                        if (editTextBox == null)
                            break;

                        // The raiser must pass an EditorSelectionEventArgs for this kind; any
                        // other type fails the direct cast with an InvalidCastException.
                        editTextBox._SetSelection((EditorSelectionEventArgs)args);
                    }

                    break;
                case EModelEventType.HasFocus:
                    {
                        HasFocusEventArgs focusArgs = args as HasFocusEventArgs;
                        if (focusArgs == null) break;
                        // When editable, focus belongs to the edit box and is judged by
                        // AdTextBox._HasFocus; if the template part is missing, HasFocus stays
                        // unset. When not editable, it is true only when the combo itself holds
                        // keyboard focus.
                        if (IsEditable)
                        {
                            AdTextBox adTextBox = _GetEditableTextBox();
                            if (adTextBox == null)
                                break;
                            focusArgs.HasFocus = adTextBox._HasFocus();
                        }
                        else
                            focusArgs.HasFocus = Keyboard.FocusedElement == this;
                    }

                    break;
                case EModelEventType.SetFocus:
                    // A combo that cannot take focus ignores focus requests instead of calling
                    // Focus.
                    if (!Focusable)
                        break;
                    Focus();
                    break;
                case EModelEventType.EditorSetAutoCompleteOpen:
                    {
                        EditorSetAutoCompletOpenArgs setArgs = args as EditorSetAutoCompletOpenArgs;
                        if (setArgs != null)
                        {
                            AdTextBox editTextBox = this._GetEditableTextBox();

                            if (editTextBox == null)
                                break;
                            editTextBox.IsAutoCompleteOpen = setArgs.IsAutoCompleteOpen;
                        }
                    }
                    break;
                case EModelEventType.EditorGetSelection:
                    break;
            }
        }

        private AdTextBox _GetEditableTextBox()
        {
            // Returns null before the template is applied, or if the template's part is missing or
            // is not an AdTextBox; every caller here checks for null.
            return GetTemplateChild("PART_EditableTextBox") as AdTextBox;
        }
        #endregion

        #region Protected Overrides
        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            return new UIMComboBoxItem();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ToggleButton toggleButton = this.Template.FindName("toggleButton", this) as ToggleButton;
            if (toggleButton != null)
            {
                // Removing each handler before adding it keeps one subscription each when the
                // template is applied again.
                toggleButton.Checked -= ComboBox_ButtonChecked;
                toggleButton.Checked += ComboBox_ButtonChecked;
                toggleButton.Unchecked -= ComboBox_ButtonUnchecked;
                toggleButton.Unchecked += ComboBox_ButtonUnchecked;
            }
        }

        #endregion

        #region Event handlers.
        // Returns the next index from curIndex that step by step and not a separator
        private int FindNextIndex(int curIndex, int step)
        {
            // Example: with items [A, separator, disabled B, C], starting at index 0 with step 1,
            // it skips 1 and 2 and returns 3; starting at 3, it runs past the end and returns -1.
            // Entries that are not UIMItem are skipped too, and index -1 with step 1 starts at 0.
            for (int nextIndex = curIndex + step;
                nextIndex < Items.Count && nextIndex >= 0;
                nextIndex = nextIndex + step)
            {
                var nextItem = Items[nextIndex] as UIMItem;
                if (nextItem != null && !(nextItem is UIMSeparator) && nextItem.IsEnabled)
                    return nextIndex;
            }
            return -1;
        }

        private void ComboBox_ButtonChecked(object sender, RoutedEventArgs e)
        {
            var iSelector = DataContext as UIMSelector;
            if (iSelector != null)
            {
                // Commit delayed change first.
                iSelector.CommitDelayedSelection();
            }
            IsDropDownOpen = true;
        }

        private void ComboBox_ButtonUnchecked(object sender, RoutedEventArgs e)
        {
            IsDropDownOpen = false;
        }

        private void ComboBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // With the list open, the wheel event is left unhandled so the open list can use it.
            if (IsDropDownOpen)
                return;

            var adTextBox = _GetEditableTextBox();
            if (adTextBox != null && adTextBox.IsAutoCompleteOpen)
            {
                // While suggestions are open, the wheel goes to the edit box instead of changing
                // the selection.
                adTextBox.OnPreviewMouseWheel(sender, e);
                return;
            }

            var iSelector = DataContext as UIMSelector;
            if (iSelector == null)
                return;

            // Set ChangeNotifyModel.Delay to avoid the notification happen before scrolling finished.
            iSelector.ChangeNotifyMode = EChangeNotifyMode.Delay;

            // Wheel down (negative Delta) moves to the next usable entry and wheel up to the
            // previous one; a zero Delta also counts as up. At either end nothing changes.
            int nextIndex = FindNextIndex(SelectedIndex, (e.Delta < 0) ? 1 : -1);
            if (nextIndex != -1)
            {
                SelectedIndex = nextIndex;
            }

            // Handled even when no step was possible, so the wheel event stops routing; afterwards
            // the mode is set to Immediate whatever it was before.
            e.Handled = true;

            // Restore ChangeNotifyMode to Immideate
            iSelector.ChangeNotifyMode = EChangeNotifyMode.Immediate;
        }


        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // With the list open, keys keep their default meaning and move within the list.
            if (IsDropDownOpen)
            {
                base.OnPreviewKeyDown(e);
                return;
            }

            if (IsEditable)
            {
                var adTextBox = _GetEditableTextBox();
                if (adTextBox != null)
                {
                    // The edit box gets the first chance at the key; only keys it leaves unhandled
                    // reach the combo's default handling.
                    adTextBox.HandleKeyboardKeyDown(e);
                    if (e.Handled == true)
                        return;
                }
            }

            base.OnPreviewKeyDown(e);
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);

            UIMSelector uimSelector = DataContext as UIMSelector;
            if(uimSelector != null)
            {
                if(IsKeyboardFocusWithin)
                {
                    uimSelector.IsOperatingOn = true;
                }
                else
                {
                    // A context menu opens in its own popup, so focus moving to the edit box's
                    // menu counts as leaving the combo; in that case the selector stays marked as
                    // operated on.
                    ContextMenu contextMenu = Keyboard.FocusedElement as ContextMenu;
                    if(contextMenu != null)
                    {
                        AdTextBox adTextBox = _GetEditableTextBox();
                        if (adTextBox != null && contextMenu.PlacementTarget == adTextBox)
                        {
                            uimSelector.IsOperatingOn = true;
                            return;
                        }
                    }

                    uimSelector.IsOperatingOn = false;
                }
            }
        }
        #endregion
    }
}
