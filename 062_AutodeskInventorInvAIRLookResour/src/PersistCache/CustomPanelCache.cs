// The custom panels of a ribbon's tabs: the commands the user put on each, applied to the tabs' custom panels.
using System.Collections.Generic;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources.PersistCache
{
    public class CustomPanelCache : CacheBase
    {
        /// <summary>
        /// Cached items per tab id, in the order they were added; a tab with an empty list still
        /// counts as cached, so applying it clears that tab's panel.
        /// </summary>
        private readonly Dictionary<string, List<CustomPanelItem>> m_tabs = new Dictionary<string, List<CustomPanelItem>>();

        public CustomPanelCache(string ribbonId) : base(ribbonId)
        {
        }

        public IEnumerable<string> TabIds => m_tabs.Keys;

        /// <summary>
        /// Replaces any list the tab already had with an empty one.
        /// </summary>
        public void CreateEmptyCache(string tabId)
        {
            m_tabs[tabId] = new List<CustomPanelItem>();
        }

        public void Cache(string tabId, string cmdId, bool largeButton, bool showText, InvFlowRibbonItemHost.InvFlowRibbonItemHostBase host)
        {
            // Items makes the tab's list on first use, so caching needs no prior CreateEmptyCache
            // call.
            Items(tabId).Add(new CustomPanelItem { Id = cmdId, ShowLargeButton = largeButton, ShowText = showText, OriginalItemHost = host });
        }

        public void CacheSeparator(string tabId)
        {
            Items(tabId).Add(new CustomPanelItem { IsSeparator = true });
        }

        public void RemoveCustomPanel(string tabId)
        {
            m_tabs.Remove(tabId);
        }

        /// <summary>The tab's custom panel items, or null when the tab has none cached.</summary>
        public List<CustomPanelItem> GetCustomPanelItems(string tabId)
        {
            List<CustomPanelItem> items;
            return m_tabs.TryGetValue(tabId, out items) ? items : null;
        }

        /// <summary>Fills the tab's custom panel with copies of the cached commands found in the ribbon; false when the tab or cache is missing.</summary>
        public bool ApplyCustomPanel(string tabId)
        {
            List<CustomPanelItem> items = GetCustomPanelItems(tabId);
            var ribbon = FlowRibbonControl.GetRibbonById(RibbonId);
            // A missing ribbon gives a null tab too, so the check below covers both.
            var tab = ribbon?.FindTab(tabId) as InvFlowRibbonTab;
            if (items == null || tab == null)
            {
                return false;
            }
            InvFlowRibbonCustomPanel panel = tab.GetCustomizedUserPanel();
            // Clearing first lets the panel be applied again and again: it ends holding only the
            // cached items, none left from an earlier apply.
            panel.Source.Items.Clear();
            foreach (CustomPanelItem cached in items)
            {
                if (cached.IsSeparator)
                {
                    panel.Source.Items.Add(new InvFlowRibbonSeparator());
                    continue;
                }
                // A cached command not found on the ribbon, sub items included, is skipped, so the
                // panel can hold fewer items than the cache; separators are always kept.
                RibbonItem original = ribbon.FindItem(cached.Id, true);
                if (original != null)
                {
                    // The size and text settings below go on the clone, not on the item in its own
                    // panel.
                    RibbonItem copy = original.Clone();
                    copy.Size = cached.ShowLargeButton ? RibbonItemSize.Large : RibbonItemSize.Standard;
                    copy.ShowText = cached.ShowText;
                    panel.Source.Items.Add(copy);
                }
            }
            // Passing true hides the panel when no visible non-separator item is left, for example
            // when every cached command was missing.
            panel.UpdateItems(true);
            InvRibbonPersistMgr.OnCustomPanelLoaded(ribbon, tab, panel);
            return true;
        }

        public override void ApplyChanges()
        {
            // A copy of the keys is iterated, so a change to the cache during a call does not
            // break the enumeration; tabs that fail to apply are skipped.
            foreach (string tabId in new List<string>(m_tabs.Keys))
            {
                ApplyCustomPanel(tabId);
            }
        }

        private List<CustomPanelItem> Items(string tabId)
        {
            if (!m_tabs.ContainsKey(tabId))
            {
                CreateEmptyCache(tabId);
            }
            return m_tabs[tabId];
        }
    }
}
