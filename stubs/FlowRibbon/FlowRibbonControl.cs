// Stand-in for the flow-ribbon library: a ribbon that the library knows (all ribbons, the current one), its tabs by id, the ribbons' appearance; it lays nothing out.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Autodesk.Windows;

namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowRibbonControl : RibbonControl
    {
        private static readonly List<FlowRibbonControl> s_ribbons = new List<FlowRibbonControl>();
        private static RibbonAppearance s_appearance = RibbonAppearance.Normal;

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

        public static FlowRibbonControl GetRibbonById(string id)
        {
            foreach (FlowRibbonControl ribbon in Ribbons())
            {
                if (ribbon.Id == id)
                {
                    return ribbon;
                }
            }
            return null;
        }

        /// <summary>How every ribbon shows its items' texts and images.</summary>
        public static RibbonAppearance GetRibbonAppearance()
        {
            return s_appearance;
        }

        public static void SetRibbonAppearance(RibbonAppearance appearance)
        {
            s_appearance = appearance;
            SetNeedToReflowAllRibbons();
        }

        /// <summary>Every ribbon lays its panels out anew when next shown; the stand-in lays nothing out.</summary>
        public static void SetNeedToReflowAllRibbons()
        {
        }

        /// <summary>The ribbon's name as the user sees it.</summary>
        public string VisibleName { get; set; }

        // Kept as a number, so that no WPF enum is named by a field.
        private int m_orientation;

        public Orientation RibbonOrientation
        {
            get { return (Orientation)m_orientation; }
            set { m_orientation = (int)value; }
        }

        public RibbonTab FindRibbonTabById(string id)
        {
            return FindTab(id);
        }

        /// <summary>The width that a panel may take in a container of that width: what the other panels of its tab leave it.</summary>
        public double CalculateMaxAvailableWidthForPanel(double containerWidth, FlowRibbonPanelSource panelSource)
        {
            return containerWidth;
        }

        /// <summary>Lays the panel's items out anew to fit its width; the stand-in draws nothing, so there is nothing to lay out.</summary>
        public void ReflowPanel(RibbonPanel panel, bool force = false)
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
