// Stand-in for the flow-ribbon library: a ribbon that the library knows (all ribbons, the current one), its tabs by id; it lays nothing out.
using System;
using System.Collections.Generic;
using Autodesk.Windows;

namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowRibbonControl : RibbonControl
    {
        private static readonly List<FlowRibbonControl> s_ribbons = new List<FlowRibbonControl>();

        public FlowRibbonControl()
        {
            lock (s_ribbons)
            {
                s_ribbons.Add(this);
            }
        }

        /// <summary>Every ribbon made so far, the oldest first.</summary>
        public static IEnumerable<FlowRibbonControl> Ribbons()
        {
            lock (s_ribbons)
            {
                return s_ribbons.ToArray();
            }
        }

        /// <summary>The ribbon shown: the one made last.</summary>
        public static FlowRibbonControl CurrentRibbon()
        {
            lock (s_ribbons)
            {
                return s_ribbons.Count == 0 ? null : s_ribbons[s_ribbons.Count - 1];
            }
        }

        public RibbonTab FindRibbonTabById(string id)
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

        /// <summary>Lays the panel's items out anew to fit its width; the stand-in draws nothing, so there is nothing to lay out.</summary>
        public void ReflowPanel(RibbonPanel panel, bool force)
        {
        }

        /// <summary>Prints the active tab: here its panels and their items' ids, to standard output.</summary>
        public void PrintActiveTab()
        {
            if (ActiveTab == null)
            {
                return;
            }
            Console.WriteLine("Tab " + ActiveTab.Id);
            foreach (RibbonPanel panel in ActiveTab.Panels)
            {
                var ids = new List<string>();
                foreach (RibbonItem item in panel.Source.Items)
                {
                    ids.Add(item.Id);
                }
                Console.WriteLine("  Panel " + panel.Source.Id + ": " + string.Join(", ", ids));
            }
        }
    }
}
