/*
 * A UI Automation peer for each browser entry. It exposes the entry as a list item that supports
 * invoke, selection, expand/collapse and virtualization. It turns automation requests into the
 * same actions the browser uses: a double-click on the text part, selection through the event
 * sink, the IsExpanded property, and scrolling. Its name is the entry's path in the tree; its
 * automation id combines the node id, the tab root's id and that path.
 */
using Autodesk.UiaSupport;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace Autodesk.Inventor.UIModel.Browser
{
    class InvBrowserEntryAutomationPeer : ItemAutomationPeer, IInvokeProvider, ISelectionItemProvider, IExpandCollapseProvider, IVirtualizedItemProvider
    {
        public InvBrowserEntryAutomationPeer(object entry, InvBrowserControlAutomationPeer browserAutomationPeer)
            : base(entry, browserAutomationPeer)
        {
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.ListItem;
        }

        /// <summary>
        /// The three listed patterns are served by this peer itself; any other pattern is left to
        /// the base class.
        /// </summary>
        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Invoke)
            {
                return this;
            }
            else if (patternInterface == PatternInterface.SelectionItem)
            {
                return this;
            }
            else if (patternInterface == PatternInterface.ExpandCollapse)
            {
                return this;
            }
            return base.GetPattern(patternInterface);
        }

        protected override string GetClassNameCore()
        {
            return "InvBrowserEntry";
        }

        protected override string GetAutomationIdCore()
        {
            var entry = Item as InvBrowserEntry;
            if (entry != null)
            {
                // A composed id is produced only when the entry's tab root is found and its UI is
                // visible; otherwise the base id is used.
                var root = InvTabbedBrowserControl.FindWithBrowserId(entry.BrowserRoot.BrowserId);
                if (root != null && entry.BrowserRoot.UI.IsVisible)
                {
                    var automationId = BrowserUtil.BrowserEvents.GetNodeId(entry);
                    // Example: node id "N5", root Id 2 and path "Part1│Sketch1" give
                    // "BrowserEntry_N5.2.Part1│Sketch1".
                    return String.Format("BrowserEntry_{0}.{1}.{2}", automationId, root.Id, GetPath(entry));
                }
            }
            return base.GetAutomationIdCore();
        }

        protected override string GetNameCore()
        {
            var entry = Item as InvBrowserEntry;
            return entry != null ? GetPath(entry) : base.GetNameCore();
        }

        /// <summary>
        /// Walks up the Parent links and prepends each ancestor's text. Example: Sketch1 under
        /// Part1 under Assy gives "Assy│Part1│Sketch1". Two siblings with the same text therefore
        /// get the same name.
        /// </summary>
        private string GetPath(InvBrowserEntry entry)
        {
            string path = entry.Text;
            while (entry.Parent != null)
            {
                entry = entry.Parent;
                path = entry.Text + "│" + path;
            }

            return path;
        }

        #region IInvokeProvider interface
        void IInvokeProvider.Invoke()
        {
            var entry = Item as InvBrowserEntry;
            if (entry != null)
            {
                // Invoking an entry acts like double-clicking its text.
                entry.Fire_DoubleClick(BrowserPartEnum.PART_Text);
            }
        }
        #endregion

        #region ISelectionItemProvider interface
        void ISelectionItemProvider.AddToSelection()
        {
            var entry = Item as InvBrowserEntry;
            // Toggling flips the selection, so Add and Remove only act when the current state
            // differs from the request.
            if (entry != null && !entry.IsSelected)
                ToggleSelection(entry);
        }

        void ISelectionItemProvider.RemoveFromSelection()
        {
            var entry = Item as InvBrowserEntry;
            if (entry != null && entry.IsSelected)
                ToggleSelection(entry);
        }

        private void ToggleSelection(InvBrowserEntry entry)
        {
            // The using blocks close in reverse order, so OnSelectedNodes runs while both
            // UIAKeyDown scopes are open. With no event sink set, nothing is selected.
            using (new UIAKeyDown(VirtualKeyShort.CONTROL))
            {
                using (new UIAKeyDown(VirtualKeyShort.LBUTTON))
                {
                    var entries = new List<InvBrowserEntry> { entry };
                    BrowserUtil.WithValidBrowserEvents(x => x.OnSelectedNodes(entry.BrowserRoot, entries, false));
                }
            }
        }

        void ISelectionItemProvider.Select()
        {
            var entry = Item as InvBrowserEntry;
            if (entry != null && !entry.IsSelected)
            {
                // Select goes through the UI's own selection path, with no UIAKeyDown scopes.
                entry.BrowserRoot.UI.FireSelectItem(entry, false);
            }
        }

        bool ISelectionItemProvider.IsSelected
        {
            get
            {
                var entry = Item as InvBrowserEntry;
                return entry != null && entry.IsSelected;
            }
        }

        IRawElementProviderSimple ISelectionItemProvider.SelectionContainer
        {
            // The interface spec requires this to return the SelectionPattern supporting the item.
            get { return ProviderFromPeer(ItemsControlAutomationPeer); }
        }
        #endregion

        #region IExpandCollapseProvider interface
        ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState
        {
            get
            {
                var entry = Item as InvBrowserEntry;
                if (entry != null)
                {
                    return (entry.IsExpanded ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed);
                }
                // LeafNode is reported only when the item is not an InvBrowserEntry. Entries
                // without children still report Expanded or Collapsed.
                return ExpandCollapseState.LeafNode;
            }
        }

        void IExpandCollapseProvider.Expand()
        {
            var entry = Item as InvBrowserEntry;
            if (entry != null)
            {
                entry.IsExpanded = true;
            }
        }

        void IExpandCollapseProvider.Collapse()
        {
            var entry = Item as InvBrowserEntry;
            if (entry != null)
            {
                entry.IsExpanded = false;
            }
        }
        #endregion

        #region IVirtualizedItemProvider interface
        void IVirtualizedItemProvider.Realize()
        {
            var entry = Item as InvBrowserEntry;
            if (entry != null)
            {
                // Realize asks the entry's browser UI to scroll the entry into view.
                entry.BrowserRoot.UI.ScrollEntryIntoView(entry);
            }
        }
        #endregion
    }
}
