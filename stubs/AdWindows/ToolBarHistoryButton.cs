// Stand-in for the ribbon control library: a split button whose list is a history (undo, redo): one entry an item of its source.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Windows.ToolBars
{
    public class ToolBarHistoryButton : Autodesk.Windows.RibbonSplitButton
    {
        private IEnumerable m_itemsSource;
        private List<ToolBarHistoryItem> m_itemsView = new List<ToolBarHistoryItem>();

        /// <summary>Raised before the list opens, so that its source can be filled.</summary>
        public event EventHandler DropDownOpening;

        /// <summary>The id that the entries' ids start with.</summary>
        public string ItemRootId => Id;

        /// <summary>The history's entries; each becomes an entry of the list.</summary>
        public IEnumerable ItemsSource
        {
            get { return m_itemsSource; }
            set
            {
                m_itemsSource = value;
                m_itemsView = new List<ToolBarHistoryItem>();
                if (value != null)
                {
                    foreach (object entry in value)
                    {
                        m_itemsView.Add(new ToolBarHistoryItem { TargetItem = entry, Text = entry?.ToString() });
                    }
                }
            }
        }

        /// <summary>The list's entries, in order.</summary>
        public IEnumerable ItemsView => m_itemsView;

        public override void OpenDropDown()
        {
            DropDownOpening?.Invoke(this, EventArgs.Empty);
            base.OpenDropDown();
        }
    }
}
