using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Autodesk.UIModel.Util;

namespace Autodesk.UIModel;

/// <summary>
/// Group header expander that turns mouse clicks and Tab/arrow focus on a header into group
/// selection.
/// </summary>
public class UIMListViewGroupExpander : Expander
{
    protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
        // Testing script always click on title of a group item (see _Select_GroupItem of ModelUIUiaHelper.cs)
        UIMListViewGroupItem activateItem;
        // Only containers bound to a CollectionViewGroup whose Name is a UIMListViewGroupItem take
        // part; others pass through untouched.
        if (DataContext is not CollectionViewGroup collectionViewGroup)
            return;
        activateItem = collectionViewGroup.Name as UIMListViewGroupItem;
        if (activateItem == null)
            return;

        if (activateItem.ParentList == null)
            return;

        UIMItem cellItem = UIMListViewUtil.GetClickItem(e, activateItem);
        if (cellItem == null)
            return;

        // The event is not marked handled, so the click still routes on to the expander and its
        // content.
        ClickOnGroupHeader(activateItem, cellItem);
    }

    // Testing script use NoActivation(keyboard shortcut) to select(expand) a group item (KeyboardActions in panel_base_autoTests.py)
    // by sending keyboard shortcut to its first sub-item. But the testing script doesn't check if the group item is actually expanded/collectioned.
    protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        // Focus that arrives by mouse or from code is ignored here, because the mouse-down path
        // already selects.
        if (!Keyboard.IsKeyDown(Key.Tab) && !Keyboard.IsKeyDown(Key.Up) && !Keyboard.IsKeyDown(Key.Down) && !Keyboard.IsKeyDown(Key.Left) && !Keyboard.IsKeyDown(Key.Right))
            return;

        if (DataContext is not CollectionViewGroup collectionViewGroup)
            return;

        var activateItem = collectionViewGroup.Name as UIMListViewGroupItem;
        if (activateItem == null)
            return;
        // ClickOnGroupHeader writes to ParentList, so a group without a parent list is skipped.
        if (activateItem.ParentList == null)
            return;

        // Always skip Expander's caption，to avoid activate it with KeyDown:Tab/Up/Down/Left/Right
        if (e.OriginalSource == this)
            return;

        // This is null when the focused element's DataContext is not a UIMItem; the group is then
        // selected without a cell.
        UIMItem cellItem = (e.OriginalSource as FrameworkElement)?.DataContext as UIMItem;

        using (new KeyboardFocusBlocker())
        {
            ClickOnGroupHeader(activateItem, cellItem);
        }
    }

    private static void ClickOnGroupHeader(UIMListViewGroupItem activateItem, UIMItem cellItem)
    {
        if (activateItem.IsSelectable == false)
            return;

        // Expand button can only be triggered by click
        if (cellItem is UIMListViewGroupExpandButton)
            return;

        // Set the ListView.SelectedGroupItem not ListView.SelectedItem
        activateItem.ParentList.SelectedGroupItem = activateItem;

        // The group stays selected even when no cell can be activated.
        if (cellItem == null || cellItem.IsActivatableInContainer == false) // Sub item of ListViewGroupHeaderItem maybe InActivatable
            return;
        activateItem.SelectedItem = cellItem;
    }
}
