/*
 * A suggestion row that, on left mouse-up, copies its string content into the owning AdTextBox's
 * AutoCompleteSelection and then accepts it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Autodesk.UIModel.Events
{
    class UIMAutoCompleteListBoxItem : ListBoxItem
    {
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            var iSelector = ItemsControl.ItemsControlFromItemContainer(this) as Selector;
            if (iSelector == null)
                return;

            // Only a list whose templated parent is an AdTextBox gets this extra handling.
            AdTextBox textBox = iSelector.TemplatedParent as AdTextBox;
            if (textBox != null)
            {
                String selectedText = Content as String;
                // Non-string content leaves the selection as it was, but AutoCompleteAcceptCurrent
                // still runs.
                if (selectedText != null)
                    textBox.AutoCompleteSelection = selectedText;
                textBox.AutoCompleteAcceptCurrent(false);
            }
        }
    }
}
