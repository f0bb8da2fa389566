/*
 * Extension methods that let callers drive a command panel's UI items by name, show context menus,
 * manage the panel's option presets, and reach list views, expanders and command controls. Most
 * item methods look the item up through `_WithValidItem` and then run a small lambda on it. The
 * `Action` form of `_WithValidItem` swallows every exception, so those setters fail silently; the
 * `Func` form rethrows, so getters surface bad names or wrong item types to the caller. The preset
 * methods share state held in the `AdPresetsManager.Instance` singleton: the preset sets, the
 * per-document pools, `CurrentDoc` and the `Forwardable` and `AlternativeState` flags.
 * `InitDocSessionPresets` sets the `CurrentDoc` that the later save and flush calls read, and
 * `InitPresetSet` consumes both flags and then clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections;
using System.Xml;
using Autodesk.UIModel.Preset;
using Autodesk.UIModel.Util;
using Autodesk.UIModel.UIMBinding;

namespace Autodesk.UIModel
{
    public static class UIModel_Extensions
    {
        /// <summary>
        /// Shows the panel's dropdown group as a context menu below `hwndFrom`. When the panel has
        /// no `DropdownMenuGroup`, nothing opens and `closedCallback` is never run.
        /// </summary>
        public static void ShowContextMenu(this UIMCmdPanel uiPanel, UIElement hwndFrom, Action closedCallback)
        {
            if (uiPanel.DropdownMenuGroup != null)
            {
                // Every `UIMContextMenuItem` is refreshed before the menu is built, so the opened
                // menu reflects current state. Items of other types in the group are left as they
                // are.
                foreach (var item in uiPanel.DropdownMenuGroup.Items)
                {
                    if (item is UIMContextMenuItem uiMenuItem)
                    {
                        uiMenuItem.UpdateUI();
                    }
                }

                // The callback is kept in `Tag` because `_OnContextMenu_Closed` is one static
                // handler shared by all menus, and `Tag` is how it finds the callback belonging to
                // the menu that closed.
                var menu = new UIMContextMenuControl 
                { 
                    PlacementTarget = hwndFrom,
                    Placement = PlacementMode.Bottom,
                    ItemsSource = uiPanel.DropdownMenuGroup.Items,
                    DataContext = uiPanel.DropdownMenuGroup,
                    Tag = closedCallback
                };
                // Subscribes before opening; the handler detaches itself when this menu closes, so
                // each opened menu triggers its callback once.
                menu.Closed += _OnContextMenu_Closed;
                menu.IsOpen = true;
            }
        }

        /// <summary>
        /// Opens the menu at `pos` through a zero-size `PlacementRectangle`; `Placement` is left at
        /// the control's default. `closedCallback` is optional, and when it is null nothing runs on
        /// close.
        /// </summary>
        public static void ShowContextMenu(this UIMContextMenu menu, Point pos, Action closedCallback = null)
        {
            var winMenu = new UIMContextMenuControl()
            {
                PlacementRectangle = new Rect(pos.X, pos.Y, 0, 0),
                ItemsSource = menu.Items,
                DataContext = menu,
                Tag = closedCallback
            };
            winMenu.Closed += _OnContextMenu_Closed;
            winMenu.IsOpen = true;
        }

        /// <summary>
        /// Works like the `Point` overload but is anchored below `hwndFrom`. Unlike the panel
        /// overload, it does not call `UpdateUI` on the menu's items first.
        /// </summary>
        public static void ShowContextMenu(this UIMContextMenu menu, UIElement hwndFrom, Action closedCallback)
        {
            var winMenu = new UIMContextMenuControl() 
            {
                PlacementTarget = hwndFrom,
                Placement = PlacementMode.Bottom, ItemsSource = menu.Items,
                DataContext = menu,
                Tag = closedCallback
            };
            winMenu.Closed += _OnContextMenu_Closed;
            winMenu.IsOpen = true;
        }

        /// <summary>
        /// Shared `Closed` handler for all three `ShowContextMenu` overloads. It unsubscribes
        /// itself from the sender and then runs the `Action` stored in `Tag`. A sender that is not
        /// a `ContextMenu`, or a `Tag` that is not an `Action`, causes no callback.
        /// </summary>
        private static void _OnContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            // Close the contextMenu in the view only if it is the correct contextMenu 
            var context_menu = sender as ContextMenu;
            if (context_menu != null)
            {
                context_menu.Closed -= _OnContextMenu_Closed;
                var closedCallback = context_menu.Tag as Action;
                if (closedCallback != null) { closedCallback(); }
            }
        }

        /// <summary>
        /// Reads the live checked state of one dropdown item. Returns false when the panel has no
        /// dropdown group, the id is not found, the item is not a `UIMContextMenuItem`, or its
        /// nullable `IsChecked` is null.
        /// </summary>
        public static bool IsContextMenuItemChecked(this UIMCmdPanel uiPanel, string menuItemId)
        {
            if (uiPanel.DropdownMenuGroup == null) { return false; }
            var uiMenuItem = uiPanel.DropdownMenuGroup.Find(menuItemId) as UIMContextMenuItem;
            if (uiMenuItem == null) { return false; }

            return uiMenuItem.IsChecked ?? false;
        }

        /// <summary>
        /// Silently does nothing in the same cases where `IsContextMenuItemChecked` returns false.
        /// </summary>
        public static void SetContextMenuItemChecked(this UIMCmdPanel uiPanel, string menuItemId, bool bChecked)
        {
            if (uiPanel.DropdownMenuGroup == null) { return; }
            var uiMenuItem = uiPanel.DropdownMenuGroup.Find(menuItemId) as UIMContextMenuItem;
            if (uiMenuItem == null) { return; }

            uiMenuItem.IsChecked = bChecked;
        }

        /// <summary>
        /// Reads the checked state from the persisted command settings instead of the live menu.
        /// Returns false when either argument is null or empty, or when `LoadCmdSettings` fails.
        /// </summary>
        public static bool IsCommandContextMenuItemChecked(string cmdName, string menuItemId)
        {
            if(String.IsNullOrEmpty(cmdName) || String.IsNullOrEmpty(menuItemId)) { return false; }
            // Load command settings
            if (CmdSettingsCoordinator.Instance.LoadCmdSettings() == false)
            {
                return false;
            }

            // Load options menu config
            XmlDocument dropDowmSettings = new XmlDocument();
            // The element serves only as a container that `LoadDropdownMenuSettings` fills. Its
            // first child is taken as the items node, whose child elements are named by item id
            // and carry a `Value` attribute.
            XmlElement element = dropDowmSettings.CreateElement("DROPDOWN_ROOT");
            if (CmdSettingsCoordinator.Instance.LoadDropdownMenuSettings(cmdName, element) && element.HasChildNodes)
            {
                // Get root items node
                if (!(element.ChildNodes[0] is XmlElement rootItemsNode)) { return false; }
                
                // Find the item matching on the id
                foreach(var child in rootItemsNode.ChildNodes)
                {
                    // Text, comment and other non-element nodes, and elements without a `Value`
                    // attribute, are skipped.
                    if(!(child is XmlElement childElement) || !childElement.HasAttribute("Value")) 
                    { continue; }

                    // The item id is matched against the element name case-insensitively in the
                    // current culture, and the first match decides the result.
                    if(String.Equals(menuItemId, childElement.Name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // A `Value` of "True", "true" or "TRUE" gives true; any other text,
                        // including empty, gives false.
                        return String.Equals(childElement.GetAttribute("Value"), "True", StringComparison.CurrentCultureIgnoreCase);
                    }
                }
            }
            // Returns true when the dropdown settings did not load, had no children, or had no
            // matching element. Only a non-element first child returns false before this point.
            return true;
        }

        #region UIM Wrapper

        /// <summary>
        /// An empty `itemName` returns "" without any lookup; otherwise the found item's `Class` is
        /// returned, and lookup errors are rethrown.
        /// </summary>
        public static string GetItemClass(this UIMCmdPanel uiPanel, string itemName)
        {
            if (itemName.Length == 0) { return ""; }
            return _WithValidItem(uiPanel, itemName, x => x.Class);
        }

        public static void SetItemText(this UIMCmdPanel uiPanel, string itemName, string newText)
        {
            // An empty `itemName` targets the panel's own `Text`. `SetItemLabel`, `GetItemText`,
            // `GetSelText`, `ReplaceSelText`, `ShowItem` and `IsItemVisibile` follow the same
            // convention.
            if (itemName.Length == 0) { uiPanel.Text = newText; return; }
            _WithValidItem(uiPanel, itemName, x =>
            {
                // Editors are updated through their value, with the selection kept; every other
                // item type just gets `Text` replaced.
                if (x is UIMEditor editor)
                {
                    // Check dirty otherwise you may get stuck in a recursive loop
                    if (editor.Value == newText) { return; }

                    // If the whole text is selected then we'll keep it that way after the preset change
                    var selection = editor.Selection;
                    // Counts as whole-text only for a non-empty range that runs from 0 to the end.
                    // Example: value "12.5" with selection (0,4) is true; an empty value with
                    // selection (0,0) is false because End equals Start.
                    bool whole_text_selected = (selection.Start == 0 && selection.End != selection.Start && selection.End == editor.Value.Length);

                    // IMPORTANT: Using editor.Value = [setter] here will bypass the UIMRvec preset check
                    //            Not every value change should mark the preset as dirty
                    editor.SetValueWithoutDelay(newText);

                    // NOTE: If the selection isn't empty it's probably a mixed value
                    // Set the editor to whole text selected or do nothing if it isn't empty 
                    if (newText != null)
                    {
                        // Example: with the whole text selected and `newText` "3", the selection
                        // becomes (0,1); otherwise the caret moves to the end at (1,1). A null
                        // `newText` leaves the selection untouched.
                        if (whole_text_selected)
                        {
                            editor.Selection = new UIMEditorSelection(0, newText.Length);
                        }
                        else
                        {
                            editor.Selection = new UIMEditorSelection(newText.Length, newText.Length);
                        }
                    }
                }
                else
                {
                    x.Text = newText;
                }
            });
        }

        /// <summary>
        /// Writes `Text` for every item type, editors included, so it does not go through
        /// `SetValueWithoutDelay` the way `SetItemText` does for editors.
        /// </summary>
        public static void SetItemLabel(this UIMCmdPanel uiPanel, string itemName, string newText)
        {
            if (itemName.Length == 0) { uiPanel.Text = newText; return; }
            _WithValidItem(uiPanel, itemName, x => x.Text = newText);
        }

        public static string GetItemText(this UIMCmdPanel uiPanel, string itemName)
        {
            if (itemName.Length == 0) { return uiPanel.Text; }
            // Mirrors `SetItemText`: editors report `Value`, and every other item reports `Text`.
            return _WithValidItem(uiPanel, itemName, x => (x is UIMEditor editor) ? editor.Value : x.Text);
        }

        public static string GetSelText(this UIMCmdPanel uiPanel, string itemName)
        {
            if (itemName.Length == 0) { return uiPanel.Text; }
            return _WithValidItem(uiPanel, itemName, x =>
            {
                switch (x)
                {
                    case UIMEditor editor: return editor.SelectionText;

                    // UIMText will raise an error in SelectionText if the text content has extended chars
                    // It must be covered in the UIMEditor checks before we check for UIMText
                    case UIMText uiText: return uiText.SelectionText;
                }

                // Items that are neither an editor nor a text item return their whole `Text`.
                return x.Text;
            });
        }

        public static void ReplaceSelText(this UIMCmdPanel uiPanel, string itemName, string newText, bool canUndo)
        {
            // Editors replace only the selected span; every other item type has its whole `Text`
            // replaced.
            if (itemName.Length == 0) { uiPanel.Text = newText; return; }
            _WithValidItem(uiPanel, itemName, x =>
            {
                if (x is UIMEditor editor)
                {
                    {
                        editor.SelectionText = newText;
                    }
                }
                else
                {
                    x.Text = newText;
                }
            });
        }

        /// <summary>
        /// Only `UIMRvec` items receive the menu, and its texts are escaped just before assignment;
        /// other item types ignore the call.
        /// </summary>
        public static void SetContextMenu(this UIMCmdPanel uiPanel, string itemName, UIMContextMenu menu)
        {
            _WithValidItem(uiPanel, itemName, x =>
            {
                if (x is UIMRvec uimRvec)
                {
                    menu.EscapeWin32MenuTexts();
                    uimRvec.RvecMenuItems = menu;
                }
            });
        }

        /// <summary>
        /// Forwards to the item's own `PopupEditor`; a missing item ends in a swallowed exception.
        /// </summary>
        public static void PopupEditor(this UIMCmdPanel uiPanel, string itemName)
        {
            _WithValidItem(uiPanel, itemName, x => x.PopupEditor());
        }

        /// <summary>
        /// Pairs with `OnEndItemCmd`: focus selection is turned off on a `UIMRvec` while an item
        /// command runs. The end call sets it back to true regardless of its value before the begin
        /// call.
        /// </summary>
        public static void OnBeginItemCmd(this UIMCmdPanel uiPanel, string itemName)
        {
            _WithValidItem(uiPanel, itemName, x =>
            {
                if (x is UIMRvec panel)
                {
                    panel.IsFocusSelectionEnabled = false;
                }
            });
        }

        public static void OnEndItemCmd(this UIMCmdPanel uiPanel, string itemName)
        {
            _WithValidItem(uiPanel, itemName, x =>
            {
                if (x is UIMRvec panel)
                {
                    panel.IsFocusSelectionEnabled = true;
                }
            });
        }

        /// <summary>
        /// Only `UIMRvec` items store the flag; other item types ignore it.
        /// </summary>
        public static void SetIsValueDriven(this UIMCmdPanel uiPanel, string itemName, bool isValueDriven)
        {
            _WithValidItem(uiPanel, itemName, x =>
            {
                if (x is UIMRvec panel)
                {
                    panel.IsValueDriven = isValueDriven;
                }
            });
        }

        /// <summary>
        /// Returns false for items that are not `UIMRvec`; lookup errors are rethrown.
        /// </summary>
        public static bool IsValueDriven(this UIMCmdPanel uiPanel, string itemName)
        {
            return _WithValidItem(uiPanel, itemName, x => (x is UIMRvec panel) ? panel.IsValueDriven : false);
        }

        /// <summary>
        /// Applies to any item type, unlike most setters here.
        /// </summary>
        public static void EnableItem(this UIMCmdPanel uiPanel, string itemName, bool bEnable)
        {
            _WithValidItem(uiPanel, itemName, x => x.IsEnabled = bEnable);
        }

        public static bool IsItemEnabled(this UIMCmdPanel uiPanel, string itemName)
        {
            return _WithValidItem(uiPanel, itemName, x => x.IsEnabled);
        }
        
        /// <summary>
        /// Executes the click command with a null parameter, whereas `InvokeButton` passes the
        /// button itself.
        /// </summary>
        public static void ClickButton(this UIMCmdPanel uiPanel, string itemName)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMButton button) { button.ClickCommand.Execute(null); } });
        }

        /// <summary>
        /// Any non-zero `check` counts as checked; for example, 2 checks the item just as 1 does.
        /// </summary>
        public static void CheckButton(this UIMCmdPanel uiPanel, string itemName, UInt32 check)
        {
            _WithValidItem(uiPanel, itemName, x =>
            {
                bool bChecked = (check != 0);
                if (x is ICheckableItem checkable)
                {
                    // `Registering` is cached, forced to false while `IsChecked` changes, then
                    // restored. `ApplyPresetToProperties` uses the same pattern.
                    var registering = PanelHighlightStates.Instance.Registering;
                    PanelHighlightStates.Instance.Registering = false;
                    checkable.IsChecked = bChecked;
                    PanelHighlightStates.Instance.Registering = registering;
                }
                else if (x is UIMSelectButton selectButton)
                {
                    // Select buttons have no checked state; `IsActive` stands in for it.
                    selectButton.IsActive = bChecked;
                }
                else if (x != null)
                {
                    // UIM doesn't support checking an option item like toggle button (CheckButton)
                    // Only one selection is allowed in the selector options
                    // Setting a checked value to false with not have a parent selector or selected item
                    if (x.Parent is UIMSelector parentSelector)
                    {
                        // Checking an option selects it in the parent selector, replacing any
                        // earlier selection. Unchecking clears the selection only when this option
                        // is the current one.
                        if (bChecked) { parentSelector.SelectedItem = x; }
                        else if (parentSelector.SelectedItem == x) { parentSelector.SelectedItem = null; }
                    }
                }
            });
        }

        /// <summary>
        /// Returns 1u or 0u and uses the same three-way dispatch as `CheckButton`. An item of
        /// another kind, or one whose parent is not a selector, gives 0u.
        /// </summary>
        public static UInt32 IsButtonChecked(this UIMCmdPanel uiPanel, string itemName)
        {
            return _WithValidItem(uiPanel, itemName, x =>
            {
                var checked_ = false;
                if (x is ICheckableItem checkable)
                {
                    checked_ = checkable.IsChecked ?? false;
                }
                else if (x is UIMSelectButton selectButton)
                {
                    checked_ = selectButton.IsActive;
                }
                else if (x != null)
                {
                    // UIM doesn't support checking an option item like toggle button (IsButtonChecked)
                    if (x.Parent is UIMSelector parentSelector)
                    {
                        checked_ = parentSelector.SelectedItem == x;
                    }
                }

                return checked_ ? 1u : 0u;
            });
        }

        public static void SelectorResetContent(this UIMCmdPanel uiPanel, string itemName)
        {
            // Clears `Items` on any `UIMComplexItem`. A non-complex item makes the cast throw, and
            // the `Action` wrapper swallows that exception.
            _WithValidItem(uiPanel, itemName, x => ((UIMComplexItem)x).Items.Clear());
        }

        public static void SelectorSetCurSel(this UIMCmdPanel uiPanel, string itemName, string text)
        {
            _WithValidItem(uiPanel, itemName, x => 
            {
                if (x is UIMSelector uiSel)
                {
                    // Linear search using `String.CompareTo`, which is case-sensitive and
                    // culture-aware. Example: items "Low", "Mid", "High" with text "Mid" stop at
                    // `foundIndex` 1. With no match, the selection is left unchanged.
                    Int32 foundIndex = 0;
                    bool found = false;
                    foreach (var item in uiSel.Items)
                    {
                        if (item.Text.CompareTo(text) == 0)
                        {
                            found = true;
                            break;
                        }

                        ++foundIndex;
                    }

                    if (found)
                    {
                        uiSel.SelectedIndex = foundIndex;
                    }
                }
            });
        }

        public static void SelectorSetCurSel(this UIMCmdPanel uiPanel, string itemName, int curSel)
        {
            // The index is passed through unchecked, so the selector itself decides how a negative
            // or too-large value is handled.
            _WithValidItem(uiPanel, itemName, x => ((UIMSelector)x).SelectedIndex = curSel);
        }

        [Autodesk.UiaSupport.UIA]
        public static void SelectorSelectItem(this UIMCmdPanel uiPanel, string itemName, string parentName)
        {
            // With a `parentName`, the search is limited to that parent's descendants, matched by
            // exact case-sensitive `Id`. If that finds nothing, or no parent is given, the method
            // falls back to a panel-wide `Find` on `itemName`.
            UIMItem item = null;
            if (!String.IsNullOrEmpty(parentName)) 
            {
                _WithValidItem(uiPanel, parentName, x => {
                    if (x != null) 
                    {
                        item = x.FindItem(a => String.Equals(a.Id, itemName));
                    }
                }); 
            }
            // The fallback assigns whatever the panel-wide `Find` returns, which may be null;
            // `_SelectItem` then does nothing.
            if (item == null) { _WithValidItem(uiPanel, itemName, x => item = x); }
            _SelectItem(item);
        }
        
        /// <summary>
        /// A list-view parent makes only a `UIMListViewItem` active, and a selector parent gets
        /// `SelectedItem` set. Any other parent, or a null item, is left alone.
        /// </summary>
        [Autodesk.UiaSupport.UIA]
        static void _SelectItem(UIMItem item)
        {
            if (item != null && item.Parent is UIMListView listView) { if (item is UIMListViewItem listViewItem) { listView.ActiveItem = listViewItem; } }
            else if (item != null && item.Parent is UIMSelector uiSel) { uiSel.SelectedItem = item; }
        }

        /// <summary>
        /// Selection buttons that live inside a list-view row with detail are opened for editing
        /// through `EditCell`. Other buttons run their click command, passing the button as the
        /// parameter.
        /// </summary>
        [Autodesk.UiaSupport.UIA]
        public static void InvokeButton(this UIMCmdPanel uiPanel, string itemName)
        {
            _WithValidItem(uiPanel, itemName, x => 
            {
                // UIM may have selection button residing in list view item detail, which needs to be handled specially.
                if ((x is UIMSelectButton selectButton) && (x.Parent is UIMListViewItemWithDetail parentItem))
                {
                    // Ensure there's item detail to be expanded if not already.
                    UIMListViewItemControl.EditCell(parentItem, selectButton);
                }
                // UIM may have ordinary button that is added from json definition.
                else if (x is UIMButton button && button.ClickCommand != null)
                {
                    button.ClickCommand.Execute(button);
                }
            });
        }

        /// <summary>
        /// A non-selector makes the cast throw, and the `Func` wrapper rethrows to the caller.
        /// </summary>
        public static Int32 selectorGetCurSel(this UIMCmdPanel uiPanel, string itemName)
        {
            return _WithValidItem(uiPanel, itemName, x => ((UIMSelector)x).SelectedIndex);
        }

        /// <summary>
        /// Text and Id are both set to `newItem`, and the new item's index is returned. Example:
        /// with 3 items before the call, it returns 3. A non-selector throws a
        /// `NullReferenceException`, which is rethrown.
        /// </summary>
        public static int SelectorAddItem(this UIMCmdPanel uiPanel, string itemName, string newItem)
        {
            return _WithValidItem(uiPanel, itemName, x => {
                var selector = x as UIMSelector;
                (x as UIMSelector).Items.Add(new UIMSelectorItem { Text = newItem, Id = newItem});
                return selector.Items.Count - 1;
            });
        }

        /// <summary>
        /// An out-of-range index is ignored; a hidden item is `Collapsed`, so it takes no layout
        /// space.
        /// </summary>
        public static void SelectorShowItem(this UIMCmdPanel uiPanel, string itemName, int nIndex, bool visible)
        {
            _WithValidItem(uiPanel, itemName, x => { 
                var selector = x as UIMSelector;
                if (nIndex >= 0 && nIndex < selector.Items.Count)
                {
                    (selector.Items[nIndex] as UIMSelectorItem).Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
                }
            });
        }

        /// <summary>
        /// An index of -1 appends; any other value is passed to `Insert` unchecked. Text and Id are
        /// both `newItem`, as in `SelectorAddItem`.
        /// </summary>
        public static void SelectorInsertItem(this UIMCmdPanel uiPanel, string itemName, int nIndex, string newItem)
        {
            _WithValidItem(uiPanel, itemName, x =>
            {
                var selector = x as UIMSelector;
                var item = new UIMSelectorItem { Text = newItem, Id = newItem };
                if (nIndex == -1)
                {
                    selector.Items.Add(item);
                }
                else
                {
                    selector.Items.Insert(nIndex, item);
                }
            });
        }

        /// <summary>
        /// Returns the remaining count, or -1 when the index is out of range. Example: with 4
        /// items, deleting index 1 returns 3, and index 4 returns -1.
        /// </summary>
        public static Int32 SelectorDeleteItem(this UIMCmdPanel uiPanel, string itemName, int nIndex)
        {
            return _WithValidItem(uiPanel, itemName, x =>
            {
                var selector = x as UIMSelector;
                if (nIndex >= 0 && nIndex < selector.Items.Count)
                {
                    selector.Items.RemoveAt(nIndex);
                    return selector.Items.Count;
                }
                else
                {
                    return -1;
                }
            });
        }
        
        /// <summary>
        /// Handles both selectors and list views. Returns true only when the index is in range and
        /// the data was stored; any other item type or index gives false.
        /// </summary>
        public static bool SelectorSetItemData(this UIMCmdPanel uiPanel, string itemName, int nIndex, UInt64 hData)
        {
            return _WithValidItem(uiPanel, itemName, x =>
            {
                if (x is UIMSelector selector)
                {
                    if (nIndex >= 0 && nIndex < selector.Items.Count)
                    {
                        (selector.Items[nIndex] as UIMSelectorItem).UserData = hData;
                        return true;
                    }
                }
                else if (x is UIMListView listView)
                {
                    if (nIndex >= 0 && nIndex < listView.Items.Count)
                    {
                        (listView.Items[nIndex] as UIMListViewItem).UserData = hData;
                        return true;
                    }
                }

                return false;
            });
        }

        /// <summary>
        /// Returns 0UL when the item or index is invalid, so stored data of 0 cannot be told apart
        /// from a miss.
        /// </summary>
        public static UInt64 SelectorGetItemData(this UIMCmdPanel uiPanel, string itemName, int nIndex)
        {
            return _WithValidItem(uiPanel, itemName, x =>
            {
                if (x is UIMSelector selector)
                {
                    if (nIndex >= 0 && nIndex < selector.Items.Count)
                    {
                        return (selector.Items[nIndex] as UIMSelectorItem).UserData;
                    }
                }
                else if (x is UIMListView listView)
                {
                    if (nIndex >= 0 && nIndex < listView.Items.Count)
                    {
                        return (listView.Items[nIndex] as UIMListViewItem).UserData;
                    }
                }

                return 0UL;
            });
        }

        /// <summary>
        /// Scans every item from index 0 and returns the first case-insensitive, current-culture
        /// match, or -1 when none matches.
        /// </summary>
        public static int SelectorFindStringExact(this UIMCmdPanel uiPanel, string itemName, int nIndexStart, string strFind)
        {
            return _WithValidItem(uiPanel, itemName, x =>
            {
                var selector = x as UIMSelector;
                
                for (int i = 0; i < selector.Items.Count; ++i)
                {
                    if (selector.Items[i].Text.Equals(strFind, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return i;
                    }
                }

                return -1;
            });
        }

        /// <summary>
        /// A non-selector throws a `NullReferenceException`, which is rethrown to the caller.
        /// </summary>
        public static int SelectorGetCount(this UIMCmdPanel uiPanel, string itemName)
        {
            return _WithValidItem(uiPanel, itemName, x => (x as UIMSelector).Items.Count);
        }

        /// <summary>
        /// An in-range index returns that option's text; an out-of-range index returns the
        /// selector's own `Text`.
        /// </summary>
        public static string SelectorGetLBText(this UIMCmdPanel uiPanel, string itemName, int nIndex)
        {
            return _WithValidItem(uiPanel, itemName, x =>
            {
                var selector = x as UIMSelector;
                if (nIndex >= 0 && nIndex < selector.Items.Count)
                {
                    return (selector.Items[nIndex] as UIMSelectorItem).Text;
                }

                return x.Text;
            });
        }
        
        /// <summary>
        /// Finds the match the same way as `SelectorFindStringExact` and also makes it the selected
        /// option. With -1, the current selection stays.
        /// </summary>
        public static int SelectorSelectString(this UIMCmdPanel uiPanel, string itemName, int nStartAfter, string strFind)
        {
            return _WithValidItem(uiPanel, itemName, x =>
            {
                var selector = x as UIMSelector;

                for (int i = 0; i < selector.Items.Count; ++i)
                {
                    if (selector.Items[i].Text.Equals(strFind, StringComparison.CurrentCultureIgnoreCase))
                    {
                        selector.SelectedIndex = i;
                        return i;
                    }
                }

                return -1;
            });
        }
        
        /// <summary>
        /// The index is not range-checked, so a bad index throws inside the swallowing `Action`
        /// wrapper.
        /// </summary>
        public static void SelectorItemEnabled(this UIMCmdPanel uiPanel, string itemName, int nIndex, bool bEnable)
        {
            _WithValidItem(uiPanel, itemName, x => (x as UIMSelector).Items[nIndex].IsEnabled = bEnable);
        }

        /// <summary>
        /// The `int` is cast to `UIMErrorState` unchecked; C# keeps values outside the enum's
        /// members as they are. A null lookup result is skipped.
        /// </summary>
        public static void SetState(this UIMCmdPanel uiPanel, string itemName, int nState)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x != null) { x.ErrorState = (UIMItem.UIMErrorState)nState; } });
        }

        /// <summary>
        /// Only editors carry a client state; any other item type throws on the null cast result,
        /// and that exception is swallowed.
        /// </summary>
        public static void SetClientState(this UIMCmdPanel uiPanel, string itemName, int nState)
        {
            _WithValidItem(uiPanel, itemName, x => (x as UIMEditor).ClientState = (UIMItem.UIMErrorState)nState);
        }

        /// <summary>
        /// Does nothing when the lookup yields null.
        /// </summary>
        public static void SetToolTip(this UIMCmdPanel uiPanel, string itemName, string toolTip)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x == null) { return; } x.ToolTip = toolTip; });
        }
        
        public static void SetErrorToolTip(this UIMCmdPanel uiPanel, string itemName, string toolTip)
        {
            _WithValidItem(uiPanel, itemName, x => x.ErrorToolTip = toolTip);
        }

        public static void SetImageUri(this UIMCmdPanel uiPanel, string itemName, Uri imageUri)
        {
            _WithValidItem(uiPanel, itemName, x => x.ImageUri = imageUri);
        }
        
        public static void SetLabel(this UIMCmdPanel uiPanel, string itemName, string label)
        {
            _WithValidItem(uiPanel, itemName, x => x.Text = label);
        }

        /// <summary>
        /// Returns the ids of the other options under the same selector. Example: options "A", "B",
        /// "C" with `itemName` "B" give ["A","C"]. Returns null when the parent is not a selector.
        /// </summary>
        public static IEnumerable<string> SelectorGetSiblings(this UIMCmdPanel uiPanel, string itemName)
        {
            return _WithValidItem(uiPanel, itemName, x => 
            {
                var selector = x.Parent as UIMSelector;
                if (selector != null) 
                {
                    var ids = new List<string>();
                    foreach (var item in selector.Items)
                    {
                        if (item.Id != itemName) { ids.Add(item.Id); }
                    }
                    return ids;
                }
                return null;
            });
        }

        public static void ShowItem(this UIMCmdPanel uiPanel, string itemName, bool bShow, bool bCollapseIfNotShow)
        {
            // Example: `bShow` false with `bCollapseIfNotShow` true gives `Collapsed`; with false,
            // it gives `Hidden`, which keeps the layout space.
            var newVisibility = bShow ? Visibility.Visible : (bCollapseIfNotShow? Visibility.Collapsed: Visibility.Hidden);
            if (itemName.Length == 0) 
            {
                uiPanel.Visibility = newVisibility; 
                return; 
            }
            _WithValidItem(uiPanel, itemName, x => x.Visibility = newVisibility);
        }

        /// <summary>
        /// Only `Visible` counts as shown; `Hidden` and `Collapsed` both return false.
        /// </summary>
        public static bool IsItemVisibile(this UIMCmdPanel uiPanel, string itemName)
        {
            if (itemName.Length == 0) { return uiPanel.Visibility == Visibility.Visible; }
            return _WithValidItem(uiPanel, itemName, x => x.Visibility == Visibility.Visible);
        }

        public static void SetFocus(this UIMCmdPanel uiPanel, string itemName, string uiCtx)
        {
            _WithValidItem(uiPanel, itemName, x =>
            {
                // The item's current UI type is the fallback. `uiCtx` overrides it only when it
                // parses as an `EUIType` name or number; otherwise focus goes to the existing
                // type.
                var type = x.ActiveUIType;

                EUIType uiType;
                if (UITypeNameToUIType(uiCtx, out uiType))
                {
                    type = uiType;
                }

                x.SetFocus(type);
            });
        }
        
        public static void SetIsActive(this UIMCmdPanel uiPanel, string itemName, bool bIsActive)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMRvec uiRvec) { uiRvec.IsActive = bIsActive; } });
        }
        
        /// <summary>
        /// The `int` is cast to `UIMSelectButtonFilledState` unchecked; non-select-buttons ignore
        /// the call.
        /// </summary>
        public static void SetFilled(this UIMCmdPanel uiPanel, string itemName, int nFilled)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMSelectButton btn) { btn.Filled = (UIMSelectButtonFilledState)nFilled; } });
        }

        public static void SetSelectionCount(this UIMCmdPanel uiPanel, string itemName, Int32 nCount)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMSelectButton uiSel) { uiSel.SelectionCount = nCount; } });
        }

        public static void ShowSelectionCount(this UIMCmdPanel uiPanel, string itemName, bool bShow)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMSelectButton uiSel) { uiSel.ShowSelectionCount = bShow; } });
        }

        public static void ShowImage(this UIMCmdPanel uiPanel, string itemName, bool bShow)
        {
            // Hiding uses `Hidden`, not `Collapsed`, so the arrow's space is kept.
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMSelectButton uiSel) { uiSel.ArrowImageVisibility = bShow ? Visibility.Visible : Visibility.Hidden; } });
        }

        /// <summary>
        /// The guidance object applies itself to the button; other item types are skipped.
        /// </summary>
        public static void SetSelectButtonGuidance(this UIMCmdPanel uiPanel, string itemName, UIMSelectButtonGuidance styleMeta)
        {
            _WithValidItem(uiPanel, itemName, x => 
            { 
                if (x is UIMSelectButton uiSel)
                {
                    styleMeta.Apply(uiSel);
                } 
            });
        }

        /// <summary>
        /// Returns null for any item that is not a select button.
        /// </summary>
        public static UIMSelectButtonPrompt GetSelectButtonPrompt(this UIMCmdPanel uiPanel, string itemName)
        {
            return _WithValidItem(uiPanel, itemName, x => x is UIMSelectButton btn ? btn.Prompt : null);
        }

        public static void SelectButtonAddFilter(this UIMCmdPanel uiPanel, string itemName, UIMSelectButtonFilter filter)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMSelectButton btn) { btn.Filters.Add(filter); } });
        }
        
        /// <summary>
        /// Removes the first filter whose Id matches exactly; when none matches, the filters stay
        /// unchanged.
        /// </summary>
        public static void SelectButtonRemoveFilter(this UIMCmdPanel uiPanel, string itemName, string filterId)
        {
            _WithValidItem(uiPanel, itemName, x =>
                { 
                    if (x is UIMSelectButton btn) 
                    {
                        UIMItem filter = btn.Filters.FirstOrDefault(y => string.Equals(y.Id, filterId));
                        if (filter != null) 
                        { 
                            btn.Filters.Remove(filter); 
                        } 
                    } 
                });
        }
        
        public static void SelectButtonRemoveAllFilters(this UIMCmdPanel uiPanel, string itemName)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMSelectButton btn) { btn.Filters.Clear(); } });
        }

        /// <summary>
        /// A matching filter that is not a `UIMSelectButtonFilter` becomes null through the `as`
        /// cast, which clears `ActiveFilter`.
        /// </summary>
        public static void SelectButtonActivateFilter(this UIMCmdPanel uiPanel, string itemName, string filterId)
        {
            _WithValidItem(uiPanel, itemName, 
                x => 
                { 
                    if (x is UIMSelectButton btn) 
                    {
                        UIMItem filter = btn.Filters.FirstOrDefault(y => string.Equals(y.Id, filterId));
                        if (filter != null) 
                        { 
                            btn.ActiveFilter = filter as UIMSelectButtonFilter; 
                        }
                    } 
                });
        }

        /// <summary>
        /// Returns a new empty list for non-select-buttons, so the lambda itself never yields null.
        /// </summary>
        public static List<string> SelectButtonGetAllFilters(this UIMCmdPanel uiPanel, string itemName)
        {
            return _WithValidItem(uiPanel, itemName, x => { if (x is UIMSelectButton btn) { return btn.Filters.Select(y => y.Id).ToList(); } return new List<string>(); });
        }

        /// <summary>
        /// Returns -1 when the item is not a select button or has no color index; otherwise the
        /// value is cast to `int`.
        /// </summary>
        public static int SelectButtonGetColorIndex(this UIMCmdPanel uiPanel, string itemName)
        {
            return _WithValidItem(uiPanel, itemName, x =>
            {
                if (x is UIMSelectButton btn)
                {
                    if (btn.SelectionColorIndex != null)
                    {
                        return (int)btn.SelectionColorIndex.Value;
                    }
                }
                return -1;
            });
        }


        public static void ShowSelectionColor(this UIMCmdPanel uiPanel, string itemName, bool bShowSelectionColor)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMSelectButton btn) { btn.UserShowSelectorColor = bShowSelectionColor; } });
        }

        /// <summary>
        /// The `int` is cast to `UIMSelectButtonRequiredState` unchecked.
        /// </summary>
        public static void SelectButtonSetRequiredState(this UIMCmdPanel uiPanel, string itemName, int nRequireState)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMSelectButton btn) { btn.Required = (UIMSelectButtonRequiredState)nRequireState; } });
        }

        /// <summary>
        /// For each row, only the first `UIMSelectButton` among the row's items receives the state;
        /// the break skips any later buttons in the same row.
        /// </summary>
        public static void TableSetRequiredState(this UIMCmdPanel uiPanel, string itemName, int state)
        {
            _WithValidItem(uiPanel, itemName, x => 
            {
                if (x is UIMListView table)
                {
                    foreach (var item in table.Items)
                    {
                        var innerItems = (item as UIMListViewItem).Items;
                        foreach (var innerItem in innerItems)
                        {
                            if (innerItem is UIMSelectButton btn)
                            {
                                btn.Required = (UIMSelectButtonRequiredState)state;
                                break;
                            }
                        }
                    }
                }
            });
        }

        #endregion

        #region UIM Editor Wrapper
        /// <summary>
        /// Returns true only when the item is an editor and its `ReadOnly` was set; other item
        /// types return false.
        /// </summary>
        public static bool SetItemReadOnly(this UIMCmdPanel uiPanel, string itemName, bool readOnly)
        {
            return _WithValidItem(uiPanel, itemName, x =>
            {
                if (x is UIMEditor)
                {
                    ((UIMEditor)x).ReadOnly = readOnly;
                    return true;
                }
                else
                {
                    return false;
                }
            });
        }

        public static void EditorSetSel(this UIMCmdPanel uiPanel, string itemName, UIMEditorSelection selection)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMEditor editor) { editor.Selection = selection; } });
        }

        /// <summary>
        /// Returns an empty (0,0) selection for any item that is not an editor.
        /// </summary>
        public static UIMEditorSelection EditorGetSel(this UIMCmdPanel uiPanel, string itemName)
        {
            return _WithValidItem(uiPanel, itemName, x => x is UIMEditor editor ? editor.Selection : new UIMEditorSelection(0, 0));
        }

        /// <summary>
        /// Returns `Size(0,0)` for any item that is not an editor.
        /// </summary>
        public static Size EditorGetEditorSize(this UIMCmdPanel uiPanel, string itemName)
        {
            return _WithValidItem(uiPanel, itemName, x => x is UIMEditor editor ? editor.EditorSize : new Size(0, 0));
        }
        
        public static void EditorSetFontSizeScale(this UIMCmdPanel uiPanel, string itemName, string fontFamily, double fontSize, double fontSizeScale)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMEditor editor) { editor.EditorSetFontSizeScale(fontFamily, fontSize, fontSizeScale); } });
        }
        
        public static void EditorSetTextColor(this UIMCmdPanel uiPanel, string itemName, UInt32 rgbaText, UInt32 rgbaSelectionBackground)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMEditor editor) { editor.EditorSetTextColor(rgbaText, rgbaSelectionBackground); } });
        }

        /// <summary>
        /// Acts on the panel's `ActiveEditor` instead of a named item, and only when that editor is
        /// a `UIMRvec`.
        /// </summary>
        public static void ActiveEditorSetSelectionLocked(this UIMCmdPanel uiPanel, bool bLocked)
        {
            if (uiPanel.ActiveEditor is UIMRvec uiRvec)
            {
                uiRvec.EditorSetSelectionLocked(bLocked);
            }
        }

        #endregion

        #region UIM Rvec Wrapper

        public static void RVECSetParameterName(this UIMCmdPanel uiPanel, string itemName, string paramName)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMRvec uiRvec) { uiRvec.ParameterName = paramName; } });
        }

        /// <summary>
        /// Returns "" for any item that is not a `UIMRvec`.
        /// </summary>
        public static string RVECGetParameterName(this UIMCmdPanel uiPanel, string itemName)
        {
            return _WithValidItem(uiPanel, itemName, x => x is UIMRvec uiRvec ? uiRvec.ParameterName : "");
        }

        public static void RVECSetToleranceValueChanged(this UIMCmdPanel uiPanel, string itemName)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMRvec uiRvec) { uiRvec.TolerancedValueChanged(); } });
        }

        /// <summary>
        /// Returns "" when there is no active editor; otherwise it returns the enum name of the
        /// editor's active UI type.
        /// </summary>
        public static string ActiveRVECUITypeName(this UIMCmdPanel uiPanel)
        {
            var item = uiPanel.ActiveEditor;
            return item?.GetActiveUITypeName() ?? "";
        }

        /// <summary>
        /// Returns null for any item that is not a `UIMRvec`.
        /// </summary>
        public static UIMRvecRange RVECGetRange(this UIMCmdPanel uiPanel, string itemName)
        {
            return _WithValidItem(uiPanel, itemName, x => { if (x is UIMRvec uiRvec) { return uiRvec.Range; } return null; });
        }

        #endregion

        #region UIM Preset API
        /// <summary>
        /// Chooses the selected preset when the panel opens, along one of three paths: forward,
        /// alternative, or default. Each path first saves the controls into the state preset and
        /// flushes the document-session overrides into it. The flags are cleared at the end even
        /// when no preset set is found.
        /// </summary>
        public static void InitPresetSet(this UIMCmdPanel panel, string presetId)
        {
            var presetSet = AdPresetsManager.Instance.Presets.Find(panel.PresetFileName);
            if (presetSet != null)
            {
                bool haveToSaveLastSelectedPreset = false;
                if (AdPresetsManager.Instance.Forwardable)
                {
                    // The last used settings is loaded again when Forward is applied, save the transient State preset
                    // before flushing the docSession preset on top of it, otherwise the changes that the user have made
                    // to transient state preset before applying Alternative will be lost.
                    // Note that we don't have to handle the no-Forward case because the transient state preset has been
                    // saved to uiPanel.Options if needed before opening help layout.
                    SaveTransientNoPreset(panel);
                    FlushDocSessionPresetToNoPreset(panel);
                    // Reselects the preset whose id is `LastPresetId`, then queues the dirty check
                    // below.
                    presetSet.SelectedPresetIndex = presetSet.FindIndexById(presetSet.LastPresetId);
                    haveToSaveLastSelectedPreset = true;
                }
                else if (AdPresetsManager.Instance.AlternativeState)
                {
                    SaveTransientNoPreset(panel);
                    FlushDocSessionPresetToNoPreset(panel);
                    // A blank id, or the one fixed id tested here, selects no preset (index -1)
                    // and shows `NoPresetName`.
                    if (string.IsNullOrWhiteSpace(presetId) || presetId.Equals("9FDDC34C-8FD3-4E28-A338-680F363B3D82"))
                    {
                        // If we are coming from syncCommand, it is okay for us to jump to No Preset,
                        // since we don't display highlight at all in synced command property pane
                        presetSet.SelectedPresetIndex = -1;
                        presetSet.SelectedName = AdCmdPresetSet.NoPresetName;
                    }
                    else if ("A9D066F2-1C7D-4E18-AEED-F7BC21143FA4".Equals(presetId, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // A second fixed id, compared case-insensitively, gives the same no-preset
                        // result. It is the id `SaveLastUsedPreset` looks up and creates under
                        // `MRUPresetName`.
                        presetSet.SelectedPresetIndex = -1;
                        presetSet.SelectedName = AdCmdPresetSet.NoPresetName;
                    }
                    else
                    {
                        // Any other id is looked up; when found, it is selected and the dirty
                        // check is queued.
                        var presetIndex = presetSet.FindIndexById(presetId);
                        if (presetIndex <= -1)
                        {
                            // similarly select No Preset if we can't find the stored preset name.
                            presetSet.SelectedPresetIndex = -1;
                            presetSet.SelectedName = AdCmdPresetSet.NoPresetName;
                        }
                        else
                        {
                            presetSet.SelectedPresetIndex = presetIndex;
                            haveToSaveLastSelectedPreset = true;
                        }
                    }
                }
                else
                {
                    SaveTransientNoPreset(panel);
                    FlushDocSessionPresetToNoPreset(panel);
                    // Default path: the preset named by `DefaultPresetId` is tried first.
                    var defaultPresetIndex = presetSet.FindIndexById(presetSet.DefaultPresetId);

                    if (defaultPresetIndex <= -1)
                    {
                        // try both of the following presetIds, in that order
                        // when there's no state preset (either no file, or invalid command settings),
                        // but some other options preset has been saved before, choose it instead of the built-in presets.
                        // presetSet.InitialPresetId might refer to built-in presets

                        //Check if there is no command setting dirty flag or no options file for the command.
                        // If that is the case, then the InitialPresetId is not a built-in preset, so can be used
                        if (!presetSet.HasValidCommandSetting && !String.IsNullOrEmpty(presetSet.InitialPresetId))
                        {
                            // `InitialPresetId` is used only when the set has no valid command
                            // setting and the id is not empty.
                            defaultPresetIndex = presetSet.FindIndexById(presetSet.InitialPresetId);
                        }

                        // The default is switched to the last-used id before the second lookup.
                        // Example: if both `DefaultPresetId` and `InitialPresetId` are unknown,
                        // the index of the last-used id is looked up next.
                        presetSet.SetPresetAsDefault("A9D066F2-1C7D-4E18-AEED-F7BC21143FA4");

                        if (defaultPresetIndex <= -1)
                        {
                            defaultPresetIndex = presetSet.FindIndexById(presetSet.DefaultPresetId);
                        }
                    }

                    // A null result from the indexer, or an unselectable preset, falls back to
                    // selecting the state preset's index.
                    var p = presetSet[defaultPresetIndex];
                    if (p == null || !p.IsSelectable)
                    {
                        // fallback to No Preset if default preset is not selectable
                        var noPresetIndex = presetSet.FindIndexById("750F72AD-C960-4A64-B60F-623F6301144E");
                        presetSet.SelectedPresetIndex = noPresetIndex;
                    }
                    else
                    {
                        presetSet.SelectedPresetIndex = defaultPresetIndex;

                        // The dirty check is skipped when the default is the last-used id.
                        if (!presetSet.DefaultPresetId.Equals("A9D066F2-1C7D-4E18-AEED-F7BC21143FA4", StringComparison.CurrentCultureIgnoreCase))
                        {
                            haveToSaveLastSelectedPreset = true;
                        }
                    }
                }
                // The selected preset is marked dirty only when `CompareToControl` reports that
                // its values differ from the controls.
                if(haveToSaveLastSelectedPreset)
                {
                    var curPreset = presetSet[presetSet.SelectedPresetIndex];
                    if (curPreset != null && !curPreset.CompareToControl()) //use the original semantics of CompareToControl, instead of "IsDirty"
                    {
                        // dirty it only if there isn't a match by name
                        DirtyPreset(panel, true);
                    }
                }
            }
            // Reseting isAlternative after initializing preset
            AdPresetsManager.Instance.AlternativeState = false;
            // Both flags are cleared on every call, so the next initialization takes the default
            // path unless a caller sets them again.
            AdPresetsManager.Instance.Forwardable = false;
        }

        // replaces InitPresetSet when using doc preset
        // should be called AFTER all widgets have been added and filled with default values
        public static void InitDocSessionPresets(this UIMCmdPanel panel, ulong hDoc)
        {
            // Sets up the document-session entry for `hDoc`. It returns early when the panel has
            // no preset set or `hDoc` is 0, and `CurrentDoc` then keeps its old value.
            var presetSet = AdPresetsManager.Instance.Presets.Find(panel.PresetFileName);
            if (presetSet == null)
            {
                return;
            }

            if (hDoc == 0)
            {
                return;
            }

            // we know here there's an active document
            // now search for a pool, create one if needed
            var docSessionPool = AdPresetsManager.Instance.DocSessionPresets.FindPool(panel.PresetFileName);
            if (docSessionPool == null)
            {
                // One pool exists per preset file name, keyed by document handle; it is created on
                // first use and registered.
                docSessionPool = new System.Collections.Generic.Dictionary<ulong, AdCmdPreset>();
                AdPresetsManager.Instance.DocSessionPresets.RegisterPool(panel.PresetFileName, docSessionPool);
            }

            // now search for valid entry
            AdCmdPreset currentDocSessionPreset = AdPresetsManager.Instance.DocSessionPresets.FindPoolEntry(panel.PresetFileName, hDoc);

            // hDoc changed or hDoc found, but no presets specified for that doc
            if (currentDocSessionPreset == null && presetSet.DocSessionDefinitions.Count > 0)
            {
                // create new entry
                currentDocSessionPreset = new AdCmdPreset(presetSet.DocSessionDefinitions, false);
                // An entry is created only when the set has document-session definitions, so for
                // other sets the later save and flush calls find no entry and return early.
                AdPresetsManager.Instance.DocSessionPresets.RegisterPoolEntry(panel.PresetFileName, hDoc, currentDocSessionPreset);
            }
            // `CurrentDoc` is updated even when no entry exists; `SaveDocSessionPreset` and
            // `FlushDocSessionPresetToNoPreset` read it.
            AdPresetsManager.Instance.CurrentDoc = hDoc;
        }

        /// <summary>
        /// Does nothing when the panel has no preset set.
        /// </summary>
        public static void SetPresetDirtyIgnored(this UIMCmdPanel panel, bool bIgnore)
        {
            var presetSet = AdPresetsManager.Instance.Presets.Find(panel.PresetFileName);
            if (presetSet == null)
            {
                return;
            }

            presetSet.IgnoreDirty = bIgnore;
        }

        /// <summary>
        /// Returns false when the panel has no preset set.
        /// </summary>
        public static bool GetPresetDirtyIgnored(this UIMCmdPanel panel)
        {
            var presetSet = AdPresetsManager.Instance.Presets.Find(panel.PresetFileName);

            if (presetSet == null)
            {
                return false;
            }

            return presetSet.IgnoreDirty;
        }

        /// <summary>
        /// Requires a pool, a non-zero `CurrentDoc` and an entry for that document; any missing
        /// piece returns without saving.
        /// </summary>
        public static void SaveDocSessionPreset(this UIMCmdPanel panel)
        {
            var docSessionPool = AdPresetsManager.Instance.DocSessionPresets.FindPool(panel.PresetFileName);

            if (docSessionPool == null)
            {
                return;
            }

            if (AdPresetsManager.Instance.CurrentDoc == 0)
            {
                return;
            }

            AdCmdPreset currentDocSessionPreset = AdPresetsManager.Instance.DocSessionPresets.FindPoolEntry(panel.PresetFileName, AdPresetsManager.Instance.CurrentDoc);

            if (currentDocSessionPreset == null)
            {
                return;
            }

            // The controls are saved into the state preset first, creating it if needed, so the
            // lookup below finds it.
            SaveTransientNoPreset(panel);

            var presetSet = AdPresetsManager.Instance.Presets.Find(panel.PresetFileName);

            if (presetSet == null)
            {
                return;
            }

            // The state preset is found by the same fixed id that `SaveTransientNoPreset` creates
            // it under.
            var stateIdx = presetSet.FindIndexById("750F72AD-C960-4A64-B60F-623F6301144E");
            var statePreset = presetSet[stateIdx];

            if (statePreset == null)
            {
                return;
            }

            // flush overrides from current doc session preset into state preset
            currentDocSessionPreset.FlushToPreset(statePreset);
        }

        /// <summary>
        /// Needs the same set, document, pool, entry and state preset as `SaveDocSessionPreset`.
        /// Here the state preset is the receiver and the session preset the argument, the reverse
        /// of that method. Nothing is written to the persistent file.
        /// </summary>
        public static void FlushDocSessionPresetToNoPreset(this UIMCmdPanel panel)
        {
            var presetSet = AdPresetsManager.Instance.Presets.Find(panel.PresetFileName);

            if (presetSet == null)
            {
                return;
            }

            if (AdPresetsManager.Instance.CurrentDoc == 0)
            {
                return;
            }

            var docSessionPool = AdPresetsManager.Instance.DocSessionPresets.FindPool(panel.PresetFileName);

            if (docSessionPool == null)
            {
                return;
            }

            AdCmdPreset currentDocSessionPreset = AdPresetsManager.Instance.DocSessionPresets.FindPoolEntry(panel.PresetFileName, AdPresetsManager.Instance.CurrentDoc);

            if (currentDocSessionPreset == null)
            {
                return;
            }

            // The fixed id is the one used for the state preset throughout this file.
            var noPresetIdx = presetSet.FindIndexById("750F72AD-C960-4A64-B60F-623F6301144E");
            var noPreset = presetSet[noPresetIdx];

            if (noPreset == null)
            {
                return;
            }

            // there are changes, flush into no preset
            // note we're not saving to persistent file here
            if (currentDocSessionPreset.IsValid)
            {
                // conditionally flush changes
                noPreset.FlushToPreset(currentDocSessionPreset);
            }
        }

        /// <summary>
        /// Extension on a document handle. It removes that handle's session entries by handle
        /// alone, with no preset file name, and is skipped when the manager instance is null.
        /// </summary>
        public static void CleanUpDocSessionPresets(this ulong hDoc)
        {
            if (AdPresetsManager.Instance != null)
            {
                AdPresetsManager.Instance.DocSessionPresets.UnRegisterPoolEntry(hDoc);
            }
        }

        /// <summary>
        /// Pushes a preset's values into the panel's controls. In the alternative state it returns
        /// immediately; it also returns when the set or the resulting preset is null.
        /// </summary>
        public static void ApplyPresetToProperties(this UIMCmdPanel uiPanel, AdCmdPreset preset)
        {
            if (AdPresetsManager.Instance.AlternativeState)
            {
                return; // don't apply to the control, no preset widgets in Alternative State
            }

            var presetSet = AdPresetsManager.Instance.Presets.Find(uiPanel.PresetFileName);
            if (presetSet == null) { return; }

            // While `Forwardable` is set, the argument is replaced by the preset stored under the
            // last-used id.
            if (AdPresetsManager.Instance.Forwardable)
            {
                // preemptively restore the last used preset
                var mruIdx = presetSet.FindIndexById("A9D066F2-1C7D-4E18-AEED-F7BC21143FA4");
                preset = presetSet[mruIdx];
            }

            if (preset == null) { return; }

            // `IgnoreDirty` is set to true while the controls change, so preset-driven edits do
            // not mark the set dirty. Afterwards it is set to false, whatever it was before the
            // call.
            presetSet.IgnoreDirty = true;

            using (new UIFocusLocker())
            {
                // Handlers receive `BeginApplyingPreset` before and `EndApplyingPreset` after
                // `ApplyToControl`, all inside the `UIFocusLocker` scope.
                uiPanel.fire_NotifyEvent(EUIMNotifyCode.BeginApplyingPreset, uiPanel);

                var registering = PanelHighlightStates.Instance.Registering; // cache the value of "Registering" and reassign it later, since setting should pause Unsupported state bindings updation
                PanelHighlightStates.Instance.Registering = false; // set "Registering" to false in order to pause setting it in the future
                preset.ApplyToControl();
                
                uiPanel.fire_NotifyEvent(EUIMNotifyCode.EndApplyingPreset, uiPanel);
                PanelHighlightStates.Instance.Registering = registering; // Restore the original of "Registering"
            }

            presetSet.IgnoreDirty = false;
        }

        /// <summary>
        /// Extension on a preset; a null preset is a no-op. It captures the control values and
        /// stamps `MrmTime` in UTC.
        /// </summary>
        public static void SavePropertiesToPreset(this AdCmdPreset preset)
        {
            if (preset == null) { return; } // in case the preset passed to this does not exist 

            preset.SaveToPreset();
            preset.MrmTime = System.DateTime.UtcNow;
        }

        /// <summary>
        /// Saves the controls into the last-used preset, updates the last and reference ids from
        /// the selected preset, refreshes the state preset, then persists the settings. It returns
        /// false when the panel has no preset set, and otherwise the result of `Persist`.
        /// </summary>
        public static bool SaveLastUsedPreset(this UIMCmdPanel uiPanel)
        {
            var presetSet = AdPresetsManager.Instance.Presets.Find(uiPanel.PresetFileName);
            if (presetSet == null) { return false; }

            // always save last used preset
            var mruLastUsedPreset = presetSet[presetSet.FindIndexById("A9D066F2-1C7D-4E18-AEED-F7BC21143FA4")];
            // A preset file without a last-used entry gets one created, filled from the controls
            // and added.
            if(mruLastUsedPreset == null)
            {
                // fix up old preset files that might not have MRU defined as they have been introduced later
                mruLastUsedPreset = presetSet.CreatePreset(AdCmdPresetSet.MRUPresetName);
                SavePropertiesToPreset(mruLastUsedPreset);
                presetSet.AddPreset(mruLastUsedPreset);
            }
            else
            {
                SavePropertiesToPreset(mruLastUsedPreset);
            }

            var selectedPreset = presetSet[presetSet.SelectedPresetIndex];
            // Only a real preset, not No Preset and not a sync preset, gets `MruTime` stamped and
            // becomes `LastPresetId`.
            if (selectedPreset != null && !selectedPreset.IsNoPreset && !selectedPreset.IsSyncPreset)
            {
                selectedPreset.MruTime = System.DateTime.UtcNow;
                presetSet.LastPresetId = selectedPreset.PresetId;
                
                // don't switch internal MRU pointer if we're applying MRU, 
                // or there's no other preset other than State (we don't select State as MRU)
                if (!selectedPreset.IsLastUsedPreset)
                {
                    // `LastReferencePresetId` is left alone when the selected preset is itself the
                    // last-used preset.
                    presetSet.LastReferencePresetId = selectedPreset.PresetId;
                }

                presetSet.UpdateLastUsedPresetName();
            }
            else
            {
                // fallback to sane state if we can't show the last preset used (and we're saving while No Preset is selected)
                presetSet.LastPresetId = "750F72AD-C960-4A64-B60F-623F6301144E";
                // The fallback pair points the last id at the state preset and the reference id at
                // the last-used preset.
                presetSet.LastReferencePresetId = "A9D066F2-1C7D-4E18-AEED-F7BC21143FA4";
            }

            // The state preset is refreshed just before `Persist`, so the written settings include
            // the current controls.
            SaveTransientNoPreset(uiPanel);
            return presetSet.Persist(uiPanel.CommandId, AdCmdPresetSet.EPersistType.SettingOnly);
        }

        /// <summary>
        /// Captures the current controls into the state preset, creating and adding it when
        /// missing. An existing one is renamed to `NoPresetName` on each save.
        /// </summary>
        public static void SaveTransientNoPreset(this UIMCmdPanel uiPanel)
        {
            var presetSet = AdPresetsManager.Instance.Presets.Find(uiPanel.PresetFileName);
            if (presetSet == null) { return; }

            var noPresetIdx = presetSet.FindIndexById("750F72AD-C960-4A64-B60F-623F6301144E");
            var noPreset = presetSet[noPresetIdx];

            if (noPreset == null)
            {
                noPreset = presetSet.CreatePreset(AdCmdPresetSet.NoPresetName);
                SavePropertiesToPreset(noPreset);
                presetSet.AddPreset(noPreset);
            }
            else
            {
                SavePropertiesToPreset(noPreset);
                noPreset.Name = AdCmdPresetSet.NoPresetName;
            }
        }

        public static void DestroyPresetSet(this UIMCmdPanel uiPanel)
        {
            var presetSet = AdPresetsManager.Instance.Presets.Find(uiPanel.PresetFileName);
            if (presetSet == null) { return; }

            // Disposes the set found for this panel's preset file; with no set, nothing happens.
            presetSet.Dispose();
        }

        /// <summary>
        /// true marks the set dirty; false clears it through `ClearDirty(false)`.
        /// </summary>
        public static void DirtyPreset(this UIMCmdPanel uiPanel, bool bDirty = true)
        {
            var presetSet = AdPresetsManager.Instance.Presets.Find(uiPanel.PresetFileName);
            if (presetSet == null) { return; }

            if (bDirty)
            {
                presetSet.DirtyPreset();
            }
            else
            {
                presetSet.ClearDirty(false);
            }
        }

        /// <summary>
        /// Returns null when there is no set; otherwise it returns whatever the indexer gives for
        /// `SelectedPresetIndex`, which may be -1.
        /// </summary>
        public static AdCmdPreset GetCurrentPreset(this UIMCmdPanel uiPanel)
        {
            var presetSet = AdPresetsManager.Instance.Presets.Find(uiPanel.PresetFileName);
            if (presetSet == null) { return null; }

            return presetSet[presetSet.SelectedPresetIndex];
        }

        public static void ApplyCurrentPreset(this UIMCmdPanel uiPanel)
        {
            var presetSet = AdPresetsManager.Instance.Presets.Find(uiPanel.PresetFileName);
            if (presetSet == null) { return; }

            // The dirty flag is cleared after applying, so reapplying the current preset leaves
            // the set clean.
            uiPanel.ApplyPresetToProperties(uiPanel.GetCurrentPreset());
            
            presetSet.ClearDirty(false);
        }

        /// <summary>
        /// An unknown id or a missing set does nothing. A found id is selected and then
        /// dirty-checked against the controls.
        /// </summary>
        public static void ApplyPreset(this UIMCmdPanel uiPanel, string presetId, string presetName, bool bForce)
        {
            var presetSet = AdPresetsManager.Instance.Presets.Find(uiPanel.PresetFileName);
            if (presetSet != null)
            {
                var presetIndex = presetSet.FindIndexById(presetId);
                if (presetIndex > -1)
                {
                    if (bForce)
                    {
                        // selectedPresetItem needs to go through selectionChanged cycle in case we are currently on the Preset we are going to apply
                        // in order to make sure the Preset is Applied
                        presetSet.SelectedPresetIndex = -1;
                    }
                    presetSet.SelectedPresetIndex = presetIndex;

                    // dirty the preset optionally
                    var curPreset = presetSet[presetSet.SelectedPresetIndex];
                    if (curPreset != null && !curPreset.CompareToControl()) //use the original semantics of CompareToControl, instead of "IsDirty"
                    {
                        // dirty it only if there isn't a match by name
                        uiPanel.DirtyPreset(true);
                    }
                }
            }
        }

        public static void ApplyDefaultPreset(this UIMCmdPanel uiPanel, bool bForce)
        {
            var presetSet = AdPresetsManager.Instance.Presets.Find(uiPanel.PresetFileName);
            if (presetSet != null)
            {
                // only when one uses a preset, they get saved in the preset file
                // just apply the default state built into the product
                if (presetSet.DefaultPresetId == "A9D066F2-1C7D-4E18-AEED-F7BC21143FA4")
                {
                    // When the default is the last-used id, the current preset is reapplied
                    // instead of changing the selection; an unknown default does the same below.
                    uiPanel.ApplyCurrentPreset();
                    return;
                }

                var presetIndex = presetSet.FindIndexById(presetSet.DefaultPresetId);
                if (presetIndex <= -1)
                {
                    uiPanel.ApplyCurrentPreset();
                    return;
                }

                if (bForce)
                {
                    // selectedPresetItem needs to go through selectionChanged cycle in case we are currently on the Preset we are going to apply
                    // in order to make sure the Preset is Applied 
                    presetSet.SelectedPresetIndex = -1;
                }

                var defaultPreset = presetSet[presetIndex];
                // An unselectable default leaves the selection as it was, or at -1 when `bForce`
                // cleared it.
                if (defaultPreset.IsSelectable)
                {
                    presetSet.SelectedPresetIndex = presetIndex;

                    // dirty the preset optionally
                    if (defaultPreset != null && !defaultPreset.CompareToControl()) //use the original semantics of CompareToControl, instead of "IsDirty"
                    {
                        // dirty it only if there isn't a match by name
                        uiPanel.DirtyPreset(true);
                    }
                }
            }
        }

        /// <summary>
        /// Validation runs only in modes other than `eDisabled` and `eBeforeApply`, and only when
        /// the panel has a preset set.
        /// </summary>
        public static void RefreshPresetsUIState(this UIMCmdPanel uiPanel)
        {
            if (uiPanel.PresetValidationMode == AdCmdPresetSet.EPresetValidationMode.eDisabled ||
                uiPanel.PresetValidationMode == AdCmdPresetSet.EPresetValidationMode.eBeforeApply)
            {
                return;
            }

            var presetSet = AdPresetsManager.Instance.Presets.Find(uiPanel.PresetFileName);
            if (presetSet == null)
            {
                return;
            }

            // Handlers of `ValidatePresets` receive this empty list to fill; the set then
            // refreshes its UI from whatever they added.
            var eventOutputArgs = new UIMNotifyEventOutput<List<UIMValidationOutputArg>>()
            {
                Value = new List<UIMValidationOutputArg>()
            };

            uiPanel.fire_NotifyEvent(EUIMNotifyCode.ValidatePresets, uiPanel, null, eventOutputArgs);

            // Refresh presets UI based on error list
            presetSet.RefreshPresetsUIState(eventOutputArgs.Value);
        }

        public static void PresetsPersistable(this UIMCmdPanel uiPanel)
        {
            var presetSet = AdPresetsManager.Instance.Presets.Find(uiPanel.PresetFileName);
            if (presetSet == null)
            {
                return;
            }

            presetSet.PresetsPersistable();
        }
        #endregion

        /// <summary>
        /// Expands every expander in the panel whose error state is not `Normal`; the other
        /// expanders are not collapsed.
        /// </summary>
        public static void ExpandErrorExpander(this UIMCmdPanel uiPanel)
        {
            uiPanel.ForEach(x => { if (x is UIMExpander expander && expander.ErrorState != UIMItem.UIMErrorState.Normal) { expander.IsExpanded = true; } });
        }

        #region  UIM List API

        /// <summary>
        /// Clones a template item into a parent under a new id. It returns the parent's new child
        /// count, or -1 when the parent is not complex, the template is missing, or the clone is
        /// not a `UIMItem`.
        /// </summary>
        public static int AddChildItemFromTemplate(this UIMCmdPanel uiPanel, string parentItemName, string itemName, string templateName, bool bCreateBindings)
        {
            return _WithValidItem(uiPanel, parentItemName,
                x =>
                {
                    var parentItem = x as UIMComplexItem;
                    if (parentItem != null)
                    {
                        // The template is searched across the whole panel, not only under the
                        // parent.
                        var template = uiPanel.Find(templateName, true);
                        if (template == null)
                        {
                            return -1;
                        }

                        var newItem = template.Clone() as UIMItem;

                        if (newItem != null)
                        {
                            newItem.Id = itemName;

                            var rvec = newItem as UIMRvec;
                            if (rvec != null)
                            {
                                // Rvec clones also carry the new id in "TriadId", keeping it in
                                // step with `Id`.
                                rvec.SetValue("TriadId", itemName);
                            }

                            parentItem.Items.Add(newItem);

                            if (bCreateBindings)
                            {
                                UIMItemBindingUtil.CreateDefaultBindings(newItem);
                            }

                            // Example: a parent that had 2 children returns 3, the new child's
                            // 1-based position.
                            return parentItem.Items.Count;
                        }
                    }

                    return -1;
                });
        }

        public static bool ResetChildItemId(this UIMCmdPanel uiPanel, string parentItemName, int index, string itemName, bool bResetBindings)
        {
            return _WithValidItem(uiPanel, parentItemName,
                x =>
                {
                    var parentItem = x as UIMComplexItem;
                    if (parentItem != null)
                    {
                        var items = parentItem.Items;
                        // Example: with 3 children, only indexes 0 to 2 pass; 3 or -1 return
                        // false.
                        if (items.Count <= index || index < 0)
                        {
                            return false;
                        }

                        var newItem = items[index];

                        if (newItem != null)
                        {
                            newItem.Id = itemName;

                            var rvec = newItem as UIMRvec;
                            if (rvec != null)
                            {
                                rvec.SetValue("TriadId", itemName);
                            }

                            // When `bResetBindings` is true, default bindings are recreated for
                            // the renamed item, as `AddChildItemFromTemplate` does for a new one.
                            if (bResetBindings)
                            {
                                UIMItemBindingUtil.CreateDefaultBindings(newItem);
                            }
                            return true;
                        }
                    }

                    return false;
                });
        }

        public static void RemoveChildItem(this UIMCmdPanel uiPanel, string parentName, string itemName)
        {
            _WithValidItem(uiPanel, parentName,
                x =>
                {
                    var parentItem = x as UIMComplexItem;
                    if (parentItem != null)
                    {
                        // The item to remove is found anywhere in the panel and then removed from
                        // this parent's `Items`. A missing item returns without change.
                        var itemToRemove = uiPanel.Find(itemName, true);
                        if (itemToRemove == null)
                        {
                            return;
                        }

                        parentItem.Items.Remove(itemToRemove);
                    }
                });
        }

        public static void DlgListCtrlDeleteRow(this UIMCmdPanel uiPanel, string itemName, int iRow)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMListView uimList) { uimList.DeleteRow(iRow); } });
        }

        public static void DlgListCtrlSetItemText(this UIMCmdPanel uiPanel, string itemName, int iRow, int iCol, string itemValue)
        {
            // The blocker is created before, and disposed after, the cell change, scoped to this
            // list and `ListViewCellValueChanged`.
            using (new UIMListViewRecursiveMessageBlocker(itemName, uiPanel, EUIMNotifyCode.ListViewCellValueChanged))
            {
                _WithValidItem(uiPanel, itemName, x => { if (x is UIMListView uimList) { uimList.SetCellText(iRow, iCol, itemValue); } });
            }
        }

        public static string DlgListCtrlGetItemText(this UIMCmdPanel uiPanel, string itemName, int iRow, int iCol)
        {
            // Returns "" for any item that is not a list view.
            return _WithValidItem(uiPanel, itemName, x => x is UIMListView uiList ? uiList.GetCellText(iRow, iCol) : "");
        }

        public static void DlgListCtrlSetActiveRow(this UIMCmdPanel uiPanel, string itemName, int iRow)
        {
            // Same blocker pattern, scoped to `ListViewActiveRowChanged`.
            using (new UIMListViewRecursiveMessageBlocker(itemName, uiPanel, EUIMNotifyCode.ListViewActiveRowChanged))
            {
                _WithValidItem(uiPanel, itemName, x => { if (x is UIMListView uimList) { uimList.SetActiveRow(iRow); } });
            }
        }

        public static void DlgListCtrlSetRowExpanded(this UIMCmdPanel uiPanel, string itemName, int iRow, bool isExpanded)
        {
            _WithValidItem(uiPanel, itemName, x => 
            {
                // Rows outside `IsValidRowIndex`, and rows without detail, are ignored.
                if (x is UIMListView uimList && uimList.IsValidRowIndex(iRow)) 
                {
                    if (uimList.Items[iRow] is UIMListViewItemWithDetail tableItem)
                    {
                        tableItem.IsExpanded = isExpanded;
                    }
                } 
            });
        }
        
        public static void DlgListCtrlSetRowSelectedState(this UIMCmdPanel uiPanel, string itemName, int iRow, bool bSelected)
        {
            _WithValidItem(uiPanel, itemName, x => 
            {
                if (x is UIMListView uimList && uimList.IsValidRowIndex(iRow)) 
                {
                    if (uimList.Items[iRow] is UIMListViewItem tableItem)
                    {
                        tableItem.IsRowSelectedState = bSelected;
                    }
                } 
            });
        }

        /// <summary>
        /// Returns false for an invalid row or a non-list item.
        /// </summary>
        public static bool DlgListCtrlGetRowSelectedState(this UIMCmdPanel uiPanel, string itemName, int iRow)
        {
            return _WithValidItem(uiPanel, itemName, 
                x =>
                {
                    if (x is UIMListView uimList && uimList.IsValidRowIndex(iRow))
                    {
                        if (uimList.Items[iRow] is UIMListViewItem tableItem)
                        {
                            return tableItem.IsRowSelectedState;
                        }
                    }

                    return false;
                });
        }

        public static int DlgListCtrlGetActiveRowIndex(this UIMCmdPanel uiPanel, string itemName)
        {
            // Returns 0 for a non-list item, which cannot be told apart from row 0.
            return _WithValidItem(uiPanel, itemName, x => x is UIMListView uimList ? uimList.ActiveItemIndex : 0);
        }

        public static void DlgListCtrlBeginEdit(this UIMCmdPanel uiPanel, string itemName, int iRow, int iCol)
        {
            // `BeginEdit` can move the active row, so the row-change blocker wraps it too.
            using (new UIMListViewRecursiveMessageBlocker(itemName, uiPanel, EUIMNotifyCode.ListViewActiveRowChanged))
            {
                _WithValidItem(uiPanel, itemName, x => { if (x is UIMListView uimList) { uimList.BeginEdit(iRow, iCol, true); } });
            }
        }

        public static void DlgListCtrlEndEdit(this UIMCmdPanel uiPanel, string itemName)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMListView uimList) { uimList.EndEdit(); } });
        }

        /// <summary>
        /// `row` and `col` are preset to -1 and stay so unless the item is a list view. `Find` is
        /// called directly here, so its exceptions reach the caller.
        /// </summary>
        public static void DlgListCtrlGetEditingCell(this UIMCmdPanel uiPanel, string itemName, ref int row, ref int col)
        {
            row = -1;
            col = -1;

            var uiItem = uiPanel.Find(itemName, true);
            if (uiItem is UIMListView uiList)
            {
                row = uiList.ActiveItemIndex;
                col = uiList.ActiveCol;
            }

            return;
        }

        public static int DlgListCtrlGetRowCount(this UIMCmdPanel uiPanel, string itemName)
        {
            // Returns 0 for any item that is not a list view.
            return _WithValidItem(uiPanel, itemName, x => x is UIMListView uiList ? uiList.GetRowCount() : 0);
        }

        public static int DlgListCtrlGetColumnCount(this UIMCmdPanel uiPanel, string itemName)
        {
            // Returns 0 for any item that is not a list view.
            return _WithValidItem(uiPanel, itemName, x => x is UIMListView uiList ? uiList.GetColumnCount() : 0);
        }

        public static void DlgListCtrlDeleteAllItems(this UIMCmdPanel uiPanel, string itemName)
        {
            _WithValidItem(uiPanel, itemName,
                x =>
                {
                    if (x is UIMListView uiList)
                    {
                        // copy
                        var items = new UIMListViewItem[uiList.Items.Count];
                        // `DeleteRow` works on `Items`, so the loop walks a copied array instead
                        // of the live collection; `Clear` then empties anything left.
                        uiList.Items.CopyTo(items, 0);

                        foreach (var item in items)
                        {
                            uiList.DeleteRow(item);
                        }

                        uiList.Items.Clear();
                    }
                });
        }

        public static string GetDlgListCtrlItemId(this UIMCmdPanel uiPanel, string itemName, int row)
        {
            return _WithValidItem(uiPanel, itemName, x =>
            {
                if (x is UIMListView uiList)
                {
                    // Rows at or past `Count` return "".
                    if (row >= uiList.Items.Count) { return ""; }

                    var item = uiList.Items[row] as UIMListViewItem;
                    if (item != null && item.Id != null)
                    {
                        return item.Id;
                    }
                }

                return "";
            });
        }

        public static string GetDlgListCtrlCellId(this UIMCmdPanel uiPanel, string itemName, int row, int col)
        {
            return _WithValidItem(uiPanel, itemName,
                x =>
                {
                    if (x is UIMListView uiList)
                    {
                        // Both indexes are validated, and `col` indexes `DataItems`, not the
                        // visible columns.
                        if (!uiList.IsValidRowIndex(row) || !uiList.IsValidDataColumnIndex(col))
                        {
                            return string.Empty;
                        }

                        var item = uiList.Items[row] as UIMListViewItem;
                        if (item != null)
                        {
                            return item.DataItems[col].Id;
                        }
                    }

                    return string.Empty;
                });
        }

        public static string GetDlgListCtrlCellItemId(this UIMCmdPanel uiPanel, string itemName, int row, string defItemId)
        {
            return _WithValidItem(uiPanel, itemName,
                x =>
                {
                    if (x is UIMListView uiList)
                    {
                        if (!uiList.IsValidRowIndex(row))
                        {
                            return string.Empty;
                        }

                        var item = uiList.Items[row] as UIMListViewItem;
                        if (item != null)
                        {
                            // Looks up the row's item created from `defItemId` and returns its Id,
                            // or "" when there is none.
                            var foundItem = item.FindItemByDefItemId(defItemId);
                            return foundItem != null ? foundItem.Id : string.Empty;
                        }
                    }

                    return string.Empty;
                });
        }
#endregion

#region UIM Expander API

        /// <summary>
        /// Non-expander items ignore the call.
        /// </summary>
        public static void OpenExpander(this UIMCmdPanel uiPanel, string itemName, bool bOpen)
        {
            _WithValidItem(uiPanel, itemName, x => { if (x is UIMExpander uiExpander) { uiExpander.IsExpanded = bOpen; } });
        }

        public static bool IsExpanderOpened(this UIMCmdPanel uiPanel, string itemName)
        {
            // Returns false for any item that is not an expander.
            return _WithValidItem(uiPanel, itemName, x => x is UIMExpander uiExpander ? uiExpander.IsExpanded : false);
        }

#endregion

#region UIM Command Control API

        /// <summary>
        /// A registered command takes priority and reports `Available` only when it can execute for
        /// this panel. Otherwise the panel's `CommandControlGroup` answers, and with neither the
        /// result is `None`.
        /// </summary>
        public static UIMCommandControlStateEnum GetCommandControlState(this UIMCmdPanel uiPanel, UIMCommandControlEnum controlEnum)
        {
            var command = UIMCommandControlCommands.FindCommand(controlEnum);
            if (command != null)
            {
                return command.CanExecute(uiPanel) ? UIMCommandControlStateEnum.Available : UIMCommandControlStateEnum.None;
            }

            var group = uiPanel.CommandControlGroup;
            if (group != null)
            {
                return group.GetControlState(controlEnum);
            }

            return UIMCommandControlStateEnum.None;
        }

        /// <summary>
        /// Uses the same lookup order as `GetCommandControlState`: the registered command first,
        /// then the group. With neither, nothing happens.
        /// </summary>
        public static void CommandControl_EmulateClick(this UIMCmdPanel uiPanel, UIMCommandControlEnum controlEnum)
        {
            var command = UIMCommandControlCommands.FindCommand(controlEnum);
            if (command != null)
            {
                command.Execute(uiPanel);
                return;
            }

            var group = uiPanel.CommandControlGroup;
            if (group != null)
            {
                group.EmulateClick(controlEnum);
            }
        }
        #endregion

        #region Helpers
        // retrieves a simple active UIType from a UIMItem
        public static string GetActiveUITypeName(this UIMItem item)
        {
            // Returns the enum name, which `UITypeNameToUIType` accepts back.
            return item.ActiveUIType.ToString();
        }

        /// <summary>
        /// `Enum.TryParse` is case-sensitive here and also accepts numeric strings; on failure,
        /// `type` is set to the enum's default value.
        /// </summary>
        internal static bool UITypeNameToUIType(string typeName, out EUIType type)
        {
            return Enum.TryParse<EUIType>(typeName, out type);
        }

        /// <summary>
        /// The item, possibly null, is handed to `func`. Any exception from the lookup or the
        /// lambda is swallowed, so void wrappers never throw.
        /// </summary>
        private static void _WithValidItem(this UIMCmdPanel uiPanel, string itemName, Action<UIMItem> func)
        {
            try
            {
                var item = uiPanel.Find(itemName, true);
                func(item);
                return;
            }
            catch (Exception)
            {
                return; // Must catch exception here, as user can provide an invalid action.
            }
        }


        /// <summary>
        /// Value-returning form: an exception from the lookup or the lambda reaches the caller
        /// unchanged.
        /// </summary>
        private static T _WithValidItem<T>(this UIMCmdPanel uiPanel, string itemName, Func<UIMItem, T> func)
        {
            try
            {
                var item = uiPanel.Find(itemName, true);               
                return func(item);
            }
            catch(Exception)
            {
                throw; // We want to rethrow to let client decide how to handle invalid return value.
            }
        }
        #endregion
    }
}
