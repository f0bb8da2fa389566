// Stand-in for the ribbon control library: a ribbon with its id and tabs, a WPF control that draws nothing (the model is in its tabs).
using System.Collections.Generic;
using Autodesk.Internal.Windows;

namespace Autodesk.Windows
{
    public class RibbonControl : System.Windows.Controls.Control
    {
        public RibbonControl()
        {
            Tabs.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (RibbonTab tab in e.NewItems)
                    {
                        tab.RibbonControl = this;
                    }
                }
            };
        }

        public string Id { get; set; }

        public RibbonTabCollection Tabs { get; } = new RibbonTabCollection();

        public RibbonTab ActiveTab { get; set; }

        public RibbonAutoHideMode AutoHideMode { get; set; }

        /// <summary>The side a vertical ribbon is docked to.</summary>
        public RibbonDock Dock { get; set; }

        public List<RibbonPanel> FloatingPanels { get; } = new List<RibbonPanel>();

        public RibbonTab FindTab(string id)
        {
            foreach (RibbonTab tab in Tabs)
            {
                if (tab.Id == id)
                {
                    return tab;
                }
            }
            return null;
        }

        public RibbonItem FindItem(string id)
        {
            return FindItem(id, false);
        }

        /// <summary>The item of that id in any tab's panels.</summary>
        public RibbonItem FindItem(string id, bool searchSubItems)
        {
            foreach (RibbonTab tab in Tabs)
            {
                RibbonPanel panel = null;
                RibbonItem item = tab.FindItem(id, ref panel, searchSubItems);
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
