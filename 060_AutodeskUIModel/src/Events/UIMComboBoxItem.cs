/*
 * A combo box row that re-notifies its UIMSelector when the user clicks the row that is already
 * selected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Input;

namespace Autodesk.UIModel.Events
{
    class UIMComboBoxItem : ComboBoxItem
    {
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            var iSelector = ComboBox.ItemsControlFromItemContainer(this) as System.Windows.Controls.Primitives.Selector;
            // Read before the base click handling, which may change the selection; an unchanged
            // index means no selection-change event fires, so the model is told directly.
            int oldSelectedIndex = iSelector.SelectedIndex;
            base.OnMouseLeftButtonUp(e);
            if (iSelector.SelectedIndex == oldSelectedIndex)
            {
                // Click the same value again. We still need to notify the view model.
                 var selector = iSelector.DataContext as UIMSelector;
                 if (selector != null)
                     selector.SelectedIndexSet(selector.SelectedIndex);
            }
        }
    }
}
