/*
 * Button types for browser rows. InvBrowserButton supplies its own automation peer.
 * InvBrowserActionButton takes its entry from its DataContext; it sends its ActionId to the
 * browser event sink on click and asks the sink for tooltip text each time a tooltip is about to
 * open.
 */
using System;
using System.Windows.Automation.Peers;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Inventor.UIModel.Browser
{
    class InvBrowserButton : Button
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new InvBrowserButtonAutomationPeer(this);
        }
    }

    class InvBrowserActionButton : InvBrowserButton
    {
        /// <summary>
        /// ActionId defaults to AddAction when it is not set.
        /// </summary>
        public static readonly DependencyProperty ActionIdProperty =
            DependencyProperty.Register("ActionId", typeof(BrowserActionId), typeof(InvBrowserActionButton), new PropertyMetadata(BrowserActionId.AddAction));

        public static readonly DependencyProperty IconSourceProperty =
            DependencyProperty.Register("IconSource", typeof(Uri), typeof(InvBrowserActionButton), new PropertyMetadata(null));

        public static readonly DependencyProperty AutoHideProperty =
    DependencyProperty.Register("AutoHide", typeof(bool), typeof(InvBrowserActionButton), new PropertyMetadata(false));

        public InvBrowserActionButton()
        {
            // The ToolTip must be non-null for ToolTipOpening to be raised, so an empty string is
            // set here as a placeholder.
            ToolTip = string.Empty;

            this.Click += _OnClick;
            this.ToolTipOpening += _OnToolTipOpening;
        }

        public BrowserActionId ActionId
        {
            get { return (BrowserActionId)GetValue(ActionIdProperty); }
            set { SetValue(ActionIdProperty, value); }
        }

        public Uri IconSource
        {
            get { return (Uri)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }

        public bool AutoHide
        {
            get { return (bool)GetValue(AutoHideProperty); }
            set { SetValue(AutoHideProperty, value); }
        }

        private void _OnClick(object sender, RoutedEventArgs e)
        {
            // The click has no effect unless the DataContext is an InvBrowserEntry.
            var entry = DataContext as InvBrowserEntry;
            if (entry != null)
                BrowserUtil.BrowserEvents.InvokeAction(entry, ActionId);
        }

        private void _OnToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var entry = DataContext as InvBrowserEntry;
            // The tooltip text is fetched at the moment of opening, so it reflects the entry's
            // current state.
            var tooltip = (entry != null) ? BrowserUtil.BrowserEvents.GetNodeActionTooltip(entry, ActionId) : null;
            if (tooltip == null)
            {
                // Marking the event handled cancels the tooltip when there is no text to show.
                e.Handled = true;
            }
            else
            {
                // The fetched text replaces the placeholder before the tooltip opens.
                ToolTip = tooltip;
            }
        }
    }
}
