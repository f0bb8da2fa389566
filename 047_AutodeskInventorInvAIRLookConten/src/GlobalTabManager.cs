/*
 * Keeps a process-wide registry of ribbon tabs, keyed by tab id, whose visibility is controlled
 * across every ribbon. GlobalTabManager holds the registry in a static dictionary and answers
 * lookups by id. Each GlobalTabItem pushes visibility changes to the matching tab in every
 * InvFlowRibbonControl and can activate that tab on the active ribbon. A tab must be registered
 * with AddTab before visibility calls on its id have any effect.
 */
using System.Collections.Generic;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;
using Autodesk.Inventor.InvAIRLookResources;

namespace Autodesk.Inventor.InvAIRLookContent
{
    internal class GlobalTabItem
    {
        public GlobalTabItem(string tabId, bool blockAPI, bool toActive, bool canCustomize)
        {
            this.mTabId = tabId;
            this.mBlockAPI = blockAPI;
            this.mActive = toActive;
            this.bCanCustomize = canCustomize;
        }

        public string TabId
        {
            get
            {
                return this.mTabId;
            }
        }
        private string mTabId = "";
        public bool BlockAPI
        {
            get
            {
                return this.mBlockAPI;
            }
        }
        private bool mBlockAPI = true;

        public bool CanCustomize
        {
            get
            {
                return bCanCustomize;
            }
        }

        /// <summary>
        /// Setting an unchanged value does nothing. Because mVisible starts false, the first
        /// assignment of true is what first shows the tab. Ribbons that are not
        /// InvFlowRibbonControl, or that lack the tab, are skipped.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return this.mVisible;
            }
            set
            {
                if (this.mVisible != value)
                {
                    this.mVisible = value;
                    foreach (FlowRibbonControl ribbon in FlowRibbonControl.Ribbons())
                    {
                        InvFlowRibbonControl fr = ribbon as InvFlowRibbonControl;
                        if (fr != null)
                        {
                            RibbonTab doctab = fr.FindRibbonTabById(this.mTabId);
                            if (doctab != null)
                            {
                                doctab.IsVisible = this.mVisible;
                                // The tab is activated only on the active ribbon, and only when a
                                // tab registered with toActive true is being shown.
                                if (fr == CommonPage.Instance.ActiveRibbon && this.mVisible && this.mActive)
                                {
                                    doctab.IsActive = true;
                                }
                            }                       
                        }
                    }
                }
            }
        }
        private bool mVisible = false;
        private bool mActive = false;
        private bool bCanCustomize = false;
    }

    internal class GlobalTabManager
    {
        public const string TAB_InvDebug = "id_InventorDebugTab";
        /// <summary>
        /// Duplicate ids are ignored, so the settings from the first registration stay in place.
        /// </summary>
        public static void AddTab(string tabId, bool blockAPI, bool toActive, bool canCustomize)
        {
            if (sTabs.ContainsKey(tabId))
            {
                return;
            }
            sTabs.Add(tabId, new GlobalTabItem(tabId, blockAPI, toActive, canCustomize));
        }

        public static bool IsGlobalTab(string tabId)
        {
            return sTabs.ContainsKey(tabId);
        }

        /// <summary>
        /// Returns null for an unknown id. Exceptions from the lookup, such as the one Dictionary
        /// raises for a null key, are swallowed and also yield null.
        /// </summary>
        public static GlobalTabItem FindTab(string tabId)
        {
            GlobalTabItem item = null;
            try
            {
                sTabs.TryGetValue(tabId, out item);
            }
            catch
            {
            }
            return item;
        }

        /// <summary>
        /// Unregistered ids report false.
        /// </summary>
        public static bool IsTabVisible(string tabId)
        {
            GlobalTabItem item = FindTab(tabId);
            if (item != null)
            {
                return item.IsVisible;
            }
            return false;
        }

        /// <summary>
        /// Unregistered ids are ignored.
        /// </summary>
        public static void SetTabVisible(string tabId, bool bVisible)
        {
            GlobalTabItem item = FindTab(tabId);
            if (item != null)
            {
                item.IsVisible = bVisible;
            }
        }

        private static Dictionary<string, GlobalTabItem> sTabs = new Dictionary<string, GlobalTabItem>();
    }
}
