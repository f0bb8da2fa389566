/*
 * A text box for renaming a breadcrumb item in place, bound through its DataContext to a
 * UIMBreadCrumbItem, with an automation peer that builds its id from that item. Enter, losing
 * focus or losing keyboard focus commit the text through CommitName. Escape restores the item's
 * text and ends editing, and gaining focus reloads the item's current text.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.UIModel
{
    internal class UIMBreadCrumbAdTextBoxAutomationPeer : Events.InvAdTextBoxAutomationPeer
    {
        public UIMBreadCrumbAdTextBoxAutomationPeer(UIMBreadCrumbAdTextBox owner) : base(owner)
        {
        }

        protected override String GetClassNameCore()
        {
            return "UIMBreadCrumbAdTextBox";
        }

        protected override string GetAutomationIdCore()
        {
            var dataContext = ((UIMBreadCrumbAdTextBox)this.Owner).DataContext as UIMBreadCrumbItem;
            if (dataContext != null)
            {
                string itemName = string.IsNullOrEmpty(dataContext.Id) ? dataContext.Text : dataContext.Id;
                // Uses Id, or Text when Id is null or empty; with the default format and Id
                // "Docs", the result is "BreadCrumb_Docs_TextBox".
                return string.Format(dataContext.AutomationIdFormat, itemName + "_TextBox");
            }
            return base.GetAutomationIdCore();
        }
    }

    internal class UIMBreadCrumbAdTextBox : Events.AdTextBox_ClickToSelectAll
    {
        public UIMBreadCrumbAdTextBox()
        {
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new UIMBreadCrumbAdTextBoxAutomationPeer(this);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            var item = this.DataContext as UIMBreadCrumbItem;
            if (item == null)
            {
                return;
            }
            if (e.Key == Key.Enter)
            {
                item.CommitName(this);
                e.Handled = true;
                return;
            }
            else if (e.Key == Key.Escape)
            {
                // Escape ends editing without calling CommitName, so no PreviewItemNameChange is
                // raised.
                this.Text = item.Text;
                item.IsEditing = false;
                e.Handled = true;
                return;
            }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);

            //If focus was given to the Customization Menu, keep the TextBox open
            if (e.NewFocus is ContextMenu)
            {
                // When focus moves to a context menu, the commit is skipped and editing stays
                // open.
                return;
            }
            var item = this.DataContext as UIMBreadCrumbItem;
            if (item == null)
            {
                return;
            }
            item.CommitName(this);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            var item = this.DataContext as UIMBreadCrumbItem;
            if (item == null)
            {
                return;
            }
            // Both focus handlers may run for one focus loss; the second call finds IsEditing
            // false and only copies the item's text back.
            item.CommitName(this);
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            var item = this.DataContext as UIMBreadCrumbItem;
            if (item == null)
            {
                return;
            }
            this.Text = item.Text;
        }
    }
}
