using System.Collections.Generic;
using System.Windows.Controls;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonControl : FlowRibbonControl
    {
        private static bool s_showTabContextMenu;
        private static RibbonDockPosition s_dockPosition;
        private static RibbonDockState s_dockState;

        /// <summary>Whether a right click on a tab opens the tab's context menu.</summary>
        public static bool IsTabContextMenuShown => s_showTabContextMenu;

        public static void ShowTabContextMenu(bool show)
        {
            s_showTabContextMenu = show;
        }

        public static RibbonDockPosition GetRibbonDockPosition()
        {
            return s_dockPosition;
        }

        public static void SetRibbonDockPosition(RibbonDockPosition position)
        {
            s_dockPosition = position;
        }

        public static RibbonDockState GetRibbonDockState()
        {
            return s_dockState;
        }

        public static void SetRibbonDockState(RibbonDockState state)
        {
            s_dockState = state;
        }

        /// <summary>The items of that id on the tabs of every ribbon (the first that each tab's search finds).</summary>
        public static IEnumerable<RibbonItem> FindAllRibbonItemsByID(string id, bool searchSubItems)
        {
            var found = new List<RibbonItem>();
            foreach (FlowRibbonControl ribbon in Ribbons())
            {
                foreach (RibbonTab tab in ribbon.Tabs)
                {
                    RibbonPanel panel = null;
                    RibbonItem item = tab.FindItem(id, ref panel, searchSubItems);
                    if (item != null)
                    {
                        found.Add(item);
                    }
                }
            }
            return found;
        }

        /// <summary>The copies of the command that the users' custom panels of every ribbon hold.</summary>
        public static IEnumerable<RibbonItem> FindAllCustomRibbonItemsByID(string id)
        {
            var found = new List<RibbonItem>();
            foreach (FlowRibbonControl ribbon in Ribbons())
            {
                foreach (RibbonTab tab in ribbon.Tabs)
                {
                    foreach (RibbonPanel panel in tab.Panels)
                    {
                        if (panel is InvFlowRibbonCustomPanel && panel.Source != null)
                        {
                            foreach (RibbonItem item in panel.Source.Items)
                            {
                                if (item.Id == id)
                                {
                                    found.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>The ribbon's items have not been updated yet.</summary>
        public bool FirstTimeFlag { get; set; } = true;

        public bool ShowPanelTitleInHorizontalRibbon { get; set; } = true;

        public bool ShowPanelTitleInVerticalRibbon { get; set; }

        /// <summary>A panel of that id in the ribbon's tabs, or among its floating panels when asked.</summary>
        public RibbonPanel FindPanel(string id, bool searchFloating)
        {
            foreach (RibbonTab tab in Tabs)
            {
                RibbonPanel panel = tab.FindPanel(id);
                if (panel != null)
                {
                    return panel;
                }
            }
            if (searchFloating)
            {
                foreach (RibbonPanel panel in FloatingPanels)
                {
                    if (panel.Source != null && panel.Source.Id == id)
                    {
                        return panel;
                    }
                }
            }
            return null;
        }

        /// <summary>The item of that id with the ids of its tab and panel.</summary>
        public RibbonItem FindRibbonItemById(string id, ref string tabId, ref string panelId)
        {
            foreach (RibbonTab tab in Tabs)
            {
                RibbonPanel panel = null;
                RibbonItem item = tab.FindItem(id, ref panel, true);
                if (item != null)
                {
                    tabId = tab.Id;
                    panelId = panel.Source.Id;
                    return item;
                }
            }
            return null;
        }

        /// <summary>Lays every tab's panels out anew; nothing is laid out here.</summary>
        public void ReflowTabs()
        {
            foreach (RibbonTab tab in Tabs)
            {
                foreach (RibbonPanel panel in tab.Panels)
                {
                    ReflowPanel(panel, true);
                }
            }
        }

        /// <summary>Takes the orientation that the dock position gives: vertical when docked left or right.</summary>
        public void ResetRibbonOrientation()
        {
            RibbonOrientation = s_dockPosition == RibbonDockPosition.Auto_Detect ? Orientation.Horizontal : Orientation.Vertical;
        }

        /// <summary>Shows each tab's custom panel as its items now stand.</summary>
        public void UpdateItemsInCustomizedPanel()
        {
            foreach (RibbonTab tab in Tabs)
            {
                foreach (RibbonPanel panel in tab.Panels)
                {
                    (panel as InvFlowRibbonCustomPanel)?.UpdateItems(false);
                }
            }
        }

        /// <summary>
        /// Reads a toolbar item's cookie "Tab=&lt;tab&gt;/Panel=&lt;panel&gt;/Item=&lt;item&gt;" into its ids; a part that
        /// is missing leaves its id as it was.
        /// </summary>
        public static void ParseQATCookie(string cookie, ref string tabId, ref string panelId, ref string itemId)
        {
            if (cookie == null)
            {
                return;
            }
            foreach (string part in cookie.Split('/'))
            {
                int equals = part.IndexOf('=');
                if (equals < 0)
                {
                    continue;
                }
                string value = part.Substring(equals + 1);
                switch (part.Substring(0, equals))
                {
                    case "Tab": tabId = value; break;
                    case "Panel": panelId = value; break;
                    case "Item": itemId = value; break;
                }
            }
        }
    }
}
