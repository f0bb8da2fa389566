/*
 * Code-behind for the preset editor that forwards each UI event to the UIMPreset in DataContext
 * and returns silently when DataContext is anything else. It handles name auto-completion in the
 * text box. It commits or cancels edits through the keyboard, focus loss or the apply button, and
 * it runs context-menu commands. In validation modes it refreshes preset state when the combo box
 * opens or is browsed with the arrow keys. When the model starts an add or a rename, the name text
 * box is focused and its text selected.
 */
using Autodesk.UIModel.Events;
using Autodesk.UIModel.Preset;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Interaction logic for UIMPresetUserControl.xaml
    /// </summary>
    public partial class UIMPresetUserControl : UserControl
    {
        public UIMPresetUserControl()
        {
            InitializeComponent();
            // The command routes the invoking menu item to _MenuItemSelectedCmd.
            this.MenuItemSelectedCmd = new UIMRelayCommand((sender) => this._MenuItemSelectedCmd(sender));
            UIFocusLocker.RegisterFocusLocker(this);

            this.IsVisibleChanged += this.UIMPresetUserControl_IsVisibleChanged;
        }

        private void UIMPresetUserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the control hides while holding keyboard focus, focus moves to the next element
            // instead of staying on an invisible one.
            if (!this.IsVisible && this.IsKeyboardFocusWithin)
            {
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        private void PresetAdd_Click(object sender, RoutedEventArgs e)
        {
            UIMPreset context = this.DataContext as UIMPreset;
            if (context != null)
            {
                // The model returns true when the add starts a name edit; focusing and selecting
                // the text lets the user type over the proposed name.
                if (context.OnAddClicked())
                {
                    TextBox name = this.PresetTextBox;
                    if (name != null)
                    {
                        name.Focus();
                        name.SelectAll();
                    }
                }
            }
        }

        private void PresetComboBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            UIMPreset preset = this.DataContext as UIMPreset;
            if (tb != null && preset != null)
            {
                string input_prefix = tb.Text;
                string input_suffix;  // What we expect to be added by the preset
                string input_full = input_prefix;
                int selectStart = input_prefix.Length;
                int selectLength = 0;

                // OnNameInput may offer a completion. Example: typing "Def" with suffix "ault"
                // sets the text to "Default" and selects from index 3 for 4 characters, so the
                // next keystroke replaces the suggestion.
                if (preset.OnNameInput(input_prefix, out input_suffix))
                {
                    // Append the suffix and select the part that was added.
                    tb.Text = input_full + input_suffix;
                    selectLength = input_suffix.Length;
                    tb.Select(selectStart, selectLength);
                }
            }
        }

        private void PresetComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (combo != null)
            {
                UIMPreset context = this.DataContext as UIMPreset;
                if (context != null)
                {
                    UIMCmdPanel panel = context.GetRoot();
                    // This runs only in validation modes other than eNone, and only while the
                    // generator has not started. Opening and closing the drop-down once then makes
                    // the ComboBox generate its item containers at load.
                    if (panel != null && panel.PresetValidationMode != AdCmdPresetSet.EPresetValidationMode.eNone)
                    {
                        ItemContainerGenerator gen = combo.ItemContainerGenerator;
                        if (gen != null && gen.Status == System.Windows.Controls.Primitives.GeneratorStatus.NotStarted)
                        {
                            combo.IsDropDownOpen = true;
                            combo.IsDropDownOpen = false;
                        }
                    }
                }
            }
        }

        private void PresetComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only the arrow keys matter here; other keys pass through untouched.
            if (e.Key != Key.Up && e.Key != Key.Down)
                return;

            UIMPreset context = this.DataContext as UIMPreset;
            if (context != null)
            {
                UIMCmdPanel panel = context.GetRoot();
                // The preview event runs before the ComboBox changes selection. With validation
                // eAlways and the list closed, the state is refreshed before the arrow keys step
                // through the presets.
                if (panel != null && panel.PresetValidationMode == AdCmdPresetSet.EPresetValidationMode.eAlways
                    && !this.PresetComboBox.IsDropDownOpen)
                {
                    panel.RefreshPresetsUIState();
                }
            }
        }

        /// <summary>
        /// context menu item like "add", "remove", etc.
        /// </summary>
        public ICommand MenuItemSelectedCmd { get; private set; }

        void _MenuItemSelectedCmd(object sender)
        {
            UIMPreset context = this.DataContext as UIMPreset;
            if (context == null)
                return;

            UIMContextMenuItem menuItem = sender as UIMContextMenuItem;
            if (menuItem == null)
                return;

            string cmdId = menuItem.Id;
            // Ids select preset actions; the GroupId checks below run after this switch for every
            // item, so one item can trigger both.
            switch (cmdId)
            {
                // Save current
                case "PresetSaveCurrent":
                    context.SaveCurrentPreset();
                    break;
                // Rename current
                case "PresetRenameCurrent":
                    StartRenameCommand(context);
                    break;
                case "PresetDeleteCurrent":
                    context.RemoveCurrentPreset();
                    break;
                // Built-in list switch On/Off
                case "ShowBuiltIn":
                    {
                        // The item's CmdId names the built-in list, and its check state says
                        // whether to show it.
                        context.Presets.UpdateBuiltInPresetsVisibility(menuItem.CmdId, (bool)menuItem.IsChecked);
                    }
                    break;
            }

            if (menuItem.GroupId == "Sort")
            {
                context.SortPresets(menuItem.Id);
            }
            else if (menuItem.GroupId == "NewCommand")
            {
                context.SetNewCommandDefault(menuItem);
            }
        }

        void StartRenameCommand(UIMPreset preset)
        {
            // When the model refuses, focus and text stay as they were.
            if (!preset.StartRenameCurrentPreset())
            {
                // can not start rename
                return;
            }

            PresetTextBox.Focus();
            PresetTextBox.SelectAll();
        }

        void PresetTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            UIMPreset context = this.DataContext as UIMPreset;
            if (context == null)
                return;

            var textBox = sender as TextBox;
            if (textBox == null)
                return;

            // Marking Enter and Escape handled stops them from routing further once the model has
            // accepted or cancelled the input.
            if (Key.Enter == e.Key)
            {
                context.OnAcceptInputCommand();
                e.Handled = true;
            }
            else if (Key.Escape == e.Key)
            {
                context.OnCancelInputCommand();
                e.Handled = true;
            }
        }

        private void PresetTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            UIMPreset context = this.DataContext as UIMPreset;
            if (context != null)
            {
                // Losing focus and pressing the apply button both end in OnPresetLostFocus, so
                // both commit the same way.
                context.OnPresetLostFocus();
            }
        }

        private void PresetApplyButton_Click(object sender, RoutedEventArgs e)
        {
            UIMPreset context = this.DataContext as UIMPreset;
            if (context != null)
            {
                context.OnPresetLostFocus();
            }
        }

        private void PresetComboBox_DropDownClosed(object sender, EventArgs e)
        {
            var selectedEditBox = this.PresetComboBox.Template.FindName("PART_EditableTextBox", PresetComboBox);
            // Update the dirty state of this page
            UIMPreset context = this.DataContext as UIMPreset;
            if (context != null)
            {
                // Closing the list lets the model recompute whether this page has unsaved changes.
                context.CheckDirty();
            }
        }

        private void PresetComboBox_DropDownOpened(object sender, EventArgs e)
        {
            UIMPreset context = this.DataContext as UIMPreset;
            if (context != null)
            {
                UIMCmdPanel panel = context.GetRoot();
                // The same eAlways refresh as the arrow-key path, run here as the list opens.
                if (panel != null && panel.PresetValidationMode == AdCmdPresetSet.EPresetValidationMode.eAlways)
                {
                    panel.RefreshPresetsUIState();
                }
            }
        }

        private void PresetSetting_OpenMenu(object sender, RoutedEventArgs e)
        {
            UIMPreset context = this.DataContext as UIMPreset;
            if (context == null)
                return;

            var openMenuEventArgs = e as OpenMenuEventArgs;
            if (openMenuEventArgs == null)
                return;

            // Menu items are built fresh each time the settings menu opens.
            openMenuEventArgs.ItemsSource = context.BuildPresetSettingMenu();
            openMenuEventArgs.Handled = true;
        }
    }
}
