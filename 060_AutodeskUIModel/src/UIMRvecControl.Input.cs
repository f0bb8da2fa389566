/*
 * Handles mouse, keyboard-focus, menu and key input for the control. It decides when the text box
 * selects all its text, drops its selection, or hands editing to the floating window because the
 * text is wider than a property-panel box. Focus and menu state lives in flags shared with the
 * rest of the class: _IsContextMenuShown, _RecentExplicitSelection, _HadRecentFocus and
 * _bWasTextChanged. _ShouldApplyFocusSelection combines these flags with the model and lock
 * settings to gate automatic selection. While the parameters popup is open, key and list-box
 * handlers move focus through its items and write the chosen string into the text box. The file
 * ends with CLR wrappers for styling dependency properties that are registered next to the
 * constructor.
 */
using Autodesk.UiaSupport;
using Autodesk.UIModel.Events;
using Autodesk.UIModel.FloatingRvec;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Autodesk.UIModel
{
    public partial class UIMRvecControl : UserControl
    {
        /// <summary>
        /// Set when keyboard focus leaves, and cleared on the next GotKeyboardFocus and when the
        /// control is hidden. Together with _RecentExplicitSelection it lets a selection the model
        /// set just before focus returned survive, instead of being replaced by select-all.
        /// </summary>
        private bool _HadRecentFocus = false;

        /// <summary>
        /// Marks a context menu as shown, so _IsMenuShown and _ShouldApplyFocusSelection stop
        /// automatic selection changes, then tells the model. Nothing happens unless DataContext is
        /// a UIMRvec.
        /// </summary>
        private void TextBox_ContextMenuOpening(Object sender, ContextMenuEventArgs e)
        {
            UIMRvec item = DataContext as UIMRvec;
            if (item != null)
            {
                _IsContextMenuShown = true;
                item.root_Fire_NotifyEvent(EUIMNotifyCode.ContextMenu, null, null);
            }
        }

        /// <summary>
        /// Clearing the flag lets focus selection and _DeSelect act again.
        /// </summary>
        private void TextBox_ContextMenuClosing(Object sender, ContextMenuEventArgs e)
        {
            _IsContextMenuShown = false;
        }

        private void RvecDropdownMenuButton_CloseMenu(Object sender, RoutedEventArgs e)
        {
            _IsContextMenuShown = false;
        }

        /// <summary>
        /// Fills the dropdown from the model's RvecMenuItems through OpenMenuEventArgs.ItemsSource.
        /// If DataContext is not a UIMRvec or the args are of another type, the menu args are left
        /// untouched.
        /// </summary>
        private void RvecDropdownMenuButton_OpenMenu(Object sender, RoutedEventArgs e)
        {
            UIMRvec item = DataContext as UIMRvec;
            if (item == null)
            {
                return;
            }
            OpenMenuEventArgs menuArgs = e as OpenMenuEventArgs;
            if (menuArgs == null)
            {
                return;
            }
            // While this scope is alive, _Item_ModelEvent ignores SetFocus requests, so the
            // notifications fired below cannot pull focus elsewhere while the menu opens.
            using (new DropdownMenuButtonOpening())
            {
                TextBox textBox = GetTextBox();
                if (textBox != null)
                {
                    Keyboard.Focus(textBox);
                }
                // The flag is raised before activation and the notifications, so any selection
                // logic they trigger already sees a menu as shown.
                _IsContextMenuShown = true;
                _ActivateBeforeShowContextMenu();
                // The model gets a left-click notification and then a context-menu request, in
                // that order, before the menu items are read from it.
                item.root_Fire_NotifyEvent(EUIMNotifyCode.MouseLeftButtonDown, null, null);
                item.root_Fire_NotifyEvent(EUIMNotifyCode.ContextMenu, null, null);
                menuArgs.ItemsSource = item.RvecMenuItems.Items;
                menuArgs.Handled = true;
            }
        }

        /// <summary>
        /// Keyboard focus is moved first, so the select-all applies to a focused box.
        /// </summary>
        private void _SelectAll()
        {
            TextBox textBox = GetTextBox();
            if (textBox != null)
            {
                Keyboard.Focus(textBox);
                textBox.SelectAll();
            }
        }

        /// <summary>
        /// Moves the selection start to the end of the text, but only while
        /// _ShouldApplyFocusSelection holds. An open menu or editor, or a locked selection, leaves
        /// the selection as it is.
        /// </summary>
        private void _DeSelect()
        {
            if (_ShouldApplyFocusSelection)
            {
                TextBox textBox = GetTextBox();
                if (textBox != null)
                {
                    string text = textBox.Text;
                    if (text != null)
                    {
                        textBox.Select(text.Length, text.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the model's IsFocusSelectionEnabled back to true. _IsActiveChanged calls this when
        /// the control turns inactive, before it calls _DeSelect.
        /// </summary>
        private void _ResetSelectionState()
        {
            UIMRvec item = DataContext as UIMRvec;
            if (item != null)
            {
                item.IsFocusSelectionEnabled = true;
            }
        }

        /// <summary>
        /// Select-all happens only on the inactive-to-active change. An already active control
        /// keeps its current selection when a menu opens.
        /// </summary>
        private void _ActivateBeforeShowContextMenu()
        {
            if (!IsActive)
            {
                IsActive = true;
                _SelectAll();
            }
        }

        /// <summary>
        /// In a property panel whose text is wider than the box, every press is redirected to the
        /// floating window. The text is selected and the window is shown for this control. The
        /// floating copy then opens its dropdown if the press hit the menu button, and gets the
        /// left-button notification if that button is down. Any other case is handled normally.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            if (TextNotFitting() && UIType == EUIType.PropertyPanel)
            {
                _SelectAll();
                FloatingRvecControler.Instance.ShowWindow(this);
                MenuButton menuButton = GetMenuButton();
                UIMRvecControl floatingControl = FloatingRvecControler.Instance.GetRvecControl();
                if (floatingControl != null)
                {
                    if (menuButton != null)
                    {
                        // A press counts as a menu-button press when the button is the event
                        // source or the mouse is over it.
                        if (e.Source == menuButton || menuButton.IsMouseOver)
                        {
                            floatingControl._ShowDropdownMenuButton();
                        }
                    }
                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        floatingControl._TextBox_MouseLeftDown(null, e);
                    }
                }
                // Marking the event handled keeps the in-place control from processing the press
                // the floating copy now owns.
                e.Handled = true;
                return;
            }
            base.OnPreviewMouseDown(e);
        }

        /// <summary>
        /// Only changes to Value set the flag, and only when this control is not the floating
        /// controller's ParentControl. The overflow check itself waits for
        /// RvecTextBox_LayoutUpdated.
        /// </summary>
        private void _Item_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value" && DataContext != null && FloatingRvecControler.Instance.ParentControl != this)
            {
                _bWasTextChanged = true;
            }
        }

        /// <summary>
        /// The check runs after layout so that ExtentWidth reflects the new text. The flag is
        /// cleared whether or not the window opened, so each Value change causes at most one check.
        /// </summary>
        private void RvecTextBox_LayoutUpdated(Object sender, EventArgs e)
        {
            if (_bWasTextChanged)
            {
                if (TextNotFitting() && IsKeyboardFocusWithin)
                {
                    FloatingRvecControler.Instance.ShowWindow(this);
                }
                _bWasTextChanged = false;
            }
        }

        /// <summary>
        /// ExtentWidth is the width the whole text needs. For example, an extent of 180 against an
        /// ActualWidth of 120 reports true.
        /// </summary>
        private bool TextNotFitting()
        {
            TextBox textBox = GetTextBox();
            return textBox.ExtentWidth > textBox.ActualWidth;
        }

        /// <summary>
        /// IsChecked is reset to false first when it is already true, so the assignment to true is
        /// a real change and the dropdown opens again.
        /// </summary>
        private void _ShowDropdownMenuButton()
        {
            MenuButton menuButton = GetMenuButton();
            if (menuButton.IsChecked.GetValueOrDefault())
            {
                menuButton.IsChecked = false;
            }
            menuButton.IsChecked = true;
        }

        /// <summary>
        /// A selection survives only when the model set it explicitly and focus was recently lost.
        /// Both flags are consumed here, so they apply to a single focus return.
        /// </summary>
        private void RvecControl_GotKeyboardFocus(Object sender, KeyboardFocusChangedEventArgs e)
        {
            bool keepSelection = _RecentExplicitSelection && _HadRecentFocus;
            _RecentExplicitSelection = false;
            _HadRecentFocus = false;

            if (UIType == EUIType.PropertyPanel)
            {
                // Arriving by Tab, Up or Down on overflowing property-panel text opens the
                // floating window and returns. This skips editor activation, the GotFocus
                // notification and IsActive. The check is bypassed when this control is the
                // controller's OldControl.
                if (Keyboard.IsKeyDown(Key.Tab) || Keyboard.IsKeyDown(Key.Up) || Keyboard.IsKeyDown(Key.Down))
                {
                    if (FloatingRvecControler.Instance.OldControl != this && TextNotFitting())
                    {
                        if (!keepSelection)
                        {
                            _SelectAll();
                        }
                        FloatingRvecControler.Instance.ShowWindow(this);
                        return;
                    }
                }
            }

            UIMEditor editor = DataContext as UIMEditor;
            if (editor == null)
            {
                return;
            }

            // When focus arrives from another UI type of the same editor, the editor's selection
            // is unlocked and collapsed to the end of its text. A property-panel control that is
            // the floating window's parent is exempt.
            if (editor.ActiveUIType != UIType)
            {
                if (UIType != EUIType.PropertyPanel || FloatingRvecControler.Instance.ParentControl != this)
                {
                    editor.EditorSetSelectionLocked(false);
                    if (editor.Text != null)
                    {
                        // The flag is static and is read by _Item_ModelEvent, so the
                        // EditorSetSelection this assignment may raise in any instance is not
                        // recorded as an explicit selection.
                        _IsResettingSiblingSelection = true;
                        try
                        {
                            editor.Selection = new UIMEditorSelection(editor.Text.Length, editor.Text.Length);
                        }
                        finally
                        {
                            // The finally block clears the flag even if the Selection setter
                            // throws, so later real selections are still recorded.
                            _IsResettingSiblingSelection = false;
                        }
                    }
                }
            }
            // ActiveUIType is updated only after the comparison above, so that comparison sees the
            // type that previously had focus.
            editor.ActiveUIType = UIType;
            // Select-all is skipped when a selection is being kept, for the floating control, when
            // the gate is closed, or when focus came back from a context menu or menu item, so
            // closing a menu does not reselect.
            if (!keepSelection && UIType != EUIType.FloatingRVEC && _ShouldApplyFocusSelection &&
                !(e.OldFocus is ContextMenu) && !(e.OldFocus is MenuItem))
            {
                _SelectAll();
            }
            editor.root_Fire_NotifyEvent(EUIMNotifyCode.GotFocus, null, null);
            IsActive = true;
        }

        private void RvecControl_LostKeyboardFocus(Object sender, KeyboardFocusChangedEventArgs e)
        {
            // Focus moving into a context menu keeps the selection. Any other target collapses it
            // through _DeSelect.
            if (!(e.NewFocus is ContextMenu))
            {
                _DeSelect();
            }
            UIMRvec item = DataContext as UIMRvec;
            if (item != null)
            {
                // Any delayed model event is committed on every focus loss before _HadRecentFocus
                // is set.
                item.CommitDelayedEvent();
            }
            _HadRecentFocus = true;
        }

        /// <summary>
        /// True only when the model allows focus selection, the parameters editor is closed,
        /// EditorLockSelection has not locked the selection, and no menu is shown.
        /// </summary>
        public bool _ShouldApplyFocusSelection
        {
            get
            {
                return _IsFocusSelectionEnabled && !IsEditorOpen && !LockSelection && !_IsMenuShown;
            }
        }

        /// <summary>
        /// With a menu button present, a context menu counts as shown only while the button is also
        /// checked. Without a button, _IsContextMenuShown alone decides.
        /// </summary>
        private bool _IsMenuShown
        {
            get
            {
                MenuButton menuButton = GetMenuButton();
                if (menuButton != null)
                {
                    if (_IsContextMenuShown)
                    {
                        return menuButton.IsChecked.Value;
                    }
                    return false;
                }
                return _IsContextMenuShown;
            }
        }

        /// <summary>
        /// Without a UIMRvec model, focus selection defaults to enabled.
        /// </summary>
        private bool _IsFocusSelectionEnabled
        {
            get
            {
                UIMRvec item = DataContext as UIMRvec;
                if (item == null)
                {
                    return true;
                }
                return item.IsFocusSelectionEnabled;
            }
        }

        private void RvecControl_GotFocus(Object sender, RoutedEventArgs e)
        {
            IsActive = true;
        }

        /// <summary>
        /// Tab gives Next, and Shift+Tab gives Previous. Up and Down become directional moves only
        /// for items whose parent is a UIMListViewItem, outside a HUD and with Ctrl not held. A
        /// null result means the key is not used for navigation.
        /// </summary>
        private FocusNavigationDirection? GetKeyboardNavigation(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Tab:
                    if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0)
                    {
                        return FocusNavigationDirection.Previous;
                    }
                    return FocusNavigationDirection.Next;
                case Key.Up:
                case Key.Down:
                    if ((DataContext as UIMItem)?.Parent is UIMListViewItem && UIType != EUIType.HUD &&
                        (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == 0)
                    {
                        return e.Key == Key.Down ? FocusNavigationDirection.Down : FocusNavigationDirection.Up;
                    }
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The click commits the focused item and then closes the popup. The await covers the
        /// optional UIA recording sync inside _ParameterSelectedStr.
        /// </summary>
        private async void ListBox_MouseLeftButtonUp(Object sender, MouseButtonEventArgs e)
        {
            await _ParameterSelectedStr();
            _HideParametersEditor();
        }

        /// <summary>
        /// A right click closes the popup without taking an item.
        /// </summary>
        private void ListBox_MouseRightButtonUp(Object sender, MouseButtonEventArgs e)
        {
            _HideParametersEditor();
        }

        /// <summary>
        /// _Popup is set by _ShowParametersEditor and nulled by _HideParametersEditorCleanup, so a
        /// non-null value means the editor is showing.
        /// </summary>
        private bool _IsParametersEditorOpen
        {
            get
            {
                return _Popup != null;
            }
        }

        internal Selector _ParametersViewBox
        {
            get
            {
                if (_Popup == null)
                {
                    return null;
                }
                return _Popup.Child as Selector;
            }
        }

        /// <summary>
        /// While the parameters editor is open, Up/Down move its selection, Enter/Tab take the
        /// selected parameter and Escape closes it; otherwise Enter is reported to the host and
        /// the navigation keys move the focus.
        /// </summary>
        private async void RvecControl_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            if (_IsParametersEditorOpen)
            {
                switch (e.Key)
                {
                    case Key.Up:
                        _ParameterEditorSelectPrev();
                        e.Handled = true;
                        return;
                    case Key.Down:
                        _ParameterEditorSelectNext();
                        e.Handled = true;
                        return;
                    case Key.Enter:
                    case Key.Tab:
                        // Handled is set before the await, because this async void handler returns
                        // to the routing system at its first await.
                        e.Handled = true;
                        await _ParameterSelectedStr();
                        _HideParametersEditor();
                        return;
                    case Key.Escape:
                        e.Handled = true;
                        _HideParametersEditor();
                        return;
                }
            }
            // Enter while the editor is closed notifies the model and is not marked handled.
            if (e.Key == Key.Enter)
            {
                _OnEnterKeyDown();
                return;
            }
            FocusNavigationDirection? direction = GetKeyboardNavigation(e);
            if (direction != null && Keyboard.FocusedElement is UIElement focused)
            {
                // Handled follows MoveFocus's result, so a key that cannot move focus, for example
                // at the end of a list, continues its routing.
                e.Handled = focused.MoveFocus(new TraversalRequest(direction.Value));
            }
        }

        /// <summary>
        /// After the model handles Enter, all text is selected so the next typing replaces it.
        /// </summary>
        private void _OnEnterKeyDown()
        {
            UIMRvec item = DataContext as UIMRvec;
            if (item == null)
            {
                return;
            }
            item.root_Fire_NotifyEvent(EUIMNotifyCode.EnterKeyDown, null, null);
            GetTextBox().SelectAll();
        }

        private void _ParameterEditorSelectScrollintoView(Selector viewbox, object item)
        {
            ListBox listBox = viewbox as ListBox;
            if (listBox != null)
            {
                listBox.ScrollIntoView(item);
            }
        }

        /// <summary>
        /// Takes the focused item, or the selected one when none is focused, and marks it selected.
        /// It raises a UIA selection event when recording is on. It then replaces the text box
        /// selection with the item's string and leaves the caret at the end. For example, text "a+"
        /// with an empty selection and the item "Width" gives "a+Width" with the caret at 7.
        /// </summary>
        private async Task _ParameterSelectedStr()
        {
            Selector listbox = _ParametersViewBox;
            if (listbox == null)
            {
                return;
            }
            int index = _ParameterEditorFocusLocation();
            if (index < 0)
            {
                return;
            }
            UIMRvec rvec = DataContext as UIMRvec;
            if (rvec == null)
            {
                return;
            }
            object item = listbox.Items[index];
            if (item == null)
            {
                return;
            }
            ListBoxItem container = (ListBoxItem)listbox.ItemContainerGenerator.ContainerFromItem(item);
            if (container != null)
            {
                container.IsSelected = true;
                if (UIASupport.IsUIARecordingEnabled)
                {
                    UIASupport.RaiseUIASelectionEvent(listbox, item, UIASelectionMode.ElementSelected);
                    await UIASupport.SyncRecordingEvent();
                }
            }
            TextBox textBox = GetTextBox();
            // SelectedItem is read after the container was selected. A non-string or empty item
            // leaves the text unchanged.
            string selectedText = listbox.SelectedItem as string;
            if (!string.IsNullOrEmpty(selectedText))
            {
                // The text writes and caret moves run inside a UIMEditorDelayStopper scope on the
                // model.
                using (new UIMEditor.UIMEditorDelayStopper(rvec))
                {
                    textBox.SelectedText = selectedText;
                    textBox.SelectionStart = textBox.Text.Length;
                    textBox.SelectionLength = 0;
                }
            }
        }

        /// <summary>
        /// The index of a keyboard-focused container wins over SelectedIndex. The result is -1 when
        /// nothing is selected and no container has focus.
        /// </summary>
        private int _ParameterEditorFocusLocation()
        {
            Selector viewbox = _ParametersViewBox;
            int location = viewbox.SelectedIndex;
            if (viewbox != null)
            {
                int count = viewbox.Items.Count;
                for (int i = 0; i < count; i++)
                {
                    ListBoxItem container = (ListBoxItem)viewbox.ItemContainerGenerator.ContainerFromItem(viewbox.Items[i]);
                    if (container != null && container.IsFocused)
                    {
                        location = i;
                        break;
                    }
                }
            }
            return location;
        }

        /// <summary>
        /// Up moves keyboard focus, not the selection. Without LoopFlag it stops at 0; with
        /// LoopFlag it wraps from 0 to the last item, so with 5 items focus 0 becomes 4. The
        /// earlier selected item is then reselected, or the focused container is deselected if
        /// nothing was selected. The choice is committed only by Enter, Tab or a click.
        /// </summary>
        private void _ParameterEditorSelectPrev(bool LoopFlag = false)
        {
            Selector viewbox = _ParametersViewBox;
            if (viewbox == null)
            {
                return;
            }
            int selectedIndex = viewbox.SelectedIndex;
            int focusIndex = _ParameterEditorFocusLocation();
            int count = viewbox.Items.Count;
            if (LoopFlag)
            {
                if (focusIndex < 0)
                {
                    focusIndex = 0;
                }
                else if (focusIndex == 0)
                {
                    focusIndex = count - 1;
                }
                else
                {
                    focusIndex--;
                }
            }
            else if (focusIndex <= 0)
            {
                focusIndex = 0;
            }
            else
            {
                focusIndex--;
            }

            ListBoxItem container = (ListBoxItem)viewbox.ItemContainerGenerator.ContainerFromItem(viewbox.Items[focusIndex]);
            if (container != null)
            {
                container.Focus();
            }
            if (selectedIndex >= 0 && selectedIndex < count)
            {
                container = (ListBoxItem)viewbox.ItemContainerGenerator.ContainerFromItem(viewbox.Items[selectedIndex]);
                if (container != null)
                {
                    container.IsSelected = true;
                }
            }
            else if (container != null)
            {
                container.IsSelected = false;
            }
            if (focusIndex < viewbox.Items.Count)
            {
                _ParameterEditorSelectScrollintoView(viewbox, viewbox.Items[focusIndex]);
            }
        }

        /// <summary>
        /// Down mirrors _ParameterEditorSelectPrev. With 5 items, focus 4 stays at 4 without
        /// LoopFlag and becomes 0 with it. With no focused item, focus goes to 0.
        /// </summary>
        private void _ParameterEditorSelectNext(bool LoopFlag = false)
        {
            Selector viewbox = _ParametersViewBox;
            if (viewbox == null)
            {
                return;
            }
            int selectedIndex = viewbox.SelectedIndex;
            int count = viewbox.Items.Count;
            int focusIndex = _ParameterEditorFocusLocation();
            if (LoopFlag)
            {
                if (focusIndex < 0)
                {
                    focusIndex = 0;
                }
                else
                {
                    focusIndex++;
                    if (focusIndex >= count)
                    {
                        focusIndex = 0;
                    }
                }
            }
            else if (focusIndex < 0)
            {
                focusIndex = 0;
            }
            else
            {
                focusIndex++;
                if (focusIndex > count - 1)
                {
                    focusIndex = count - 1;
                }
            }

            ListBoxItem container = (ListBoxItem)viewbox.ItemContainerGenerator.ContainerFromItem(viewbox.Items[focusIndex]);
            if (container != null)
            {
                container.Focus();
            }
            if (selectedIndex >= 0 && selectedIndex < count)
            {
                container = (ListBoxItem)viewbox.ItemContainerGenerator.ContainerFromItem(viewbox.Items[selectedIndex]);
                if (container != null)
                {
                    container.IsSelected = true;
                }
            }
            else if (container != null)
            {
                container.IsSelected = false;
            }
            _ParameterEditorSelectScrollintoView(viewbox, viewbox.Items[focusIndex]);
        }

        /// <summary>
        /// These wrappers read and write the private DependencyProperty fields, so the values can
        /// be styled and bound. Their defaults come from the registrations.
        /// </summary>
        public Brush TextColor
        {
            get
            {
                return (Brush)GetValue(_TextColor);
            }
            set
            {
                SetValue(_TextColor, value);
            }
        }

        public double SelectionOpacity
        {
            get
            {
                return (double)GetValue(_SelectionOpacity);
            }
            set
            {
                SetValue(_SelectionOpacity, value);
            }
        }

        public Brush SelectedTextBackgroundColor
        {
            get
            {
                return (Brush)GetValue(_SelectedTextBackgroundColor);
            }
            set
            {
                SetValue(_SelectedTextBackgroundColor, value);
            }
        }

        public Brush SelectedTextForegroundColor
        {
            get
            {
                return (Brush)GetValue(_SelectedTextForegroundColor);
            }
            set
            {
                SetValue(_SelectedTextForegroundColor, value);
            }
        }

        /// <summary>
        /// Multiplies the size that _EditorGetBoxSize reports to the model.
        /// </summary>
        public double FontSizeScale
        {
            get
            {
                return (double)GetValue(_FontSizeScale);
            }
            set
            {
                SetValue(_FontSizeScale, value);
            }
        }

        public Brush ArrowButtonColor
        {
            get
            {
                return (Brush)GetValue(_ArrowButtonColor);
            }
            set
            {
                SetValue(_ArrowButtonColor, value);
            }
        }

        public double ArrowScale
        {
            get
            {
                return (double)GetValue(_ArrowScale);
            }
            set
            {
                SetValue(_ArrowScale, value);
            }
        }

        /// <summary>
        /// Set by EditorSetEnableArrow; it defaults to true.
        /// </summary>
        public bool EnableArrow
        {
            get
            {
                return (bool)GetValue(_EnableArrow);
            }
            set
            {
                SetValue(_EnableArrow, value);
            }
        }

        public Brush DefaultBackground
        {
            get
            {
                return (Brush)GetValue(_DefaultBackground);
            }
            set
            {
                SetValue(_DefaultBackground, value);
            }
        }
    }
}
