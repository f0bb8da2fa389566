// Finds commands by their text in the ribbons' items and the application menu.
using System;
using System.Collections.Generic;
using Autodesk.Internal.Windows;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonSearcher
    {
        public static InvFlowRibbonSearcher Inst { get; } = new InvFlowRibbonSearcher();

        /// <summary>The application menu's content, searched too.</summary>
        public MenuContent AppMenuContent { get; set; }

        /// <summary>Adds every item whose text holds the query (any case) to the results, each command once.</summary>
        public void Search(string query, ISearchResults results)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                return;
            }
            var found = new HashSet<string>();
            foreach (FlowRibbonControl ribbon in FlowRibbonControl.Ribbons())
            {
                foreach (RibbonTab tab in ribbon.Tabs)
                {
                    foreach (RibbonPanel panel in tab.Panels)
                    {
                        if (panel.Source != null)
                        {
                            Search(panel.Source.Items, query, results, found);
                        }
                    }
                }
            }
            if (AppMenuContent != null)
            {
                Search(AppMenuContent.Items, query, results, found);
            }
        }

        private static void Search(IEnumerable<RibbonItem> items, string query, ISearchResults results, HashSet<string> found)
        {
            foreach (RibbonItem item in items)
            {
                if (results.IsSearchCanceled)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(item.Id) && item.Text != null && item.Text.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0 && found.Add(item.Id))
                {
                    results.Add(new InventorSearchResult { Id = item.Id, Item = item });
                }
                RibbonItemCollection children = InvChildItems.GetChildItems(item);
                if (children != null)
                {
                    Search(children, query, results, found);
                }
            }
        }
    }
}
