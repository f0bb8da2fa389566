using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Inventor.InvAIRLookResources.Util;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;
using Autodesk.Internal.Windows;
using Autodesk.Ribbon.FlowRibbon;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public partial class APISupport
    {
        #region Constructors

        private APISupport()
        {
            s_CmdToRibbonToolTips = new Dictionary<string, ProgressiveTooltipData>();
        }

        #endregion Constructors

        #region Public Interface

        public static APISupport Instance
        {
            get
            {
                return mInstance;
            }
        }

        private InvFlowRibbonControl ActiveRibbon
        {
            get { return CommonPage.Instance.ActiveRibbon; }
        }

        /// <summary>
        /// Returns a ribbon object for the specified ribbon name.
        /// </summary>
        /// <param name="strRibbonName">Name of the Ribbon.</param>
        /// <returns></returns>
        private InvFlowRibbonControl GetRibbon(string strRibbonName)
        {
            return CommonPage.Instance.GetRibbon(strRibbonName);
        }

        // Persistence helper functions
        /// <summary>
        /// Finds the ID of the tab appearing after the specified tab in the restored state.
        /// </summary>
        /// <param name="ribbonId">The ribbon ID.</param>
        /// <param name="tabId">The tab ID.</param>
        /// <param name="defaultId">The default ID to return if tab is missing.</param>
        /// <returns>The ID of the tab appearing after the specified tab, or defaultId if not found.</returns>
        private static string FindRestoredTabIdAfter(string ribbonId, string tabId, string defaultId)
        {
            return InvRibbonPersistMgr.Instance.FindRestoredTabIdAfter(ribbonId, tabId, defaultId);
        }

        /// <summary>
        /// Finds the ID of the tab appearing before the specified tab in the restored state.
        /// </summary>
        /// <param name="ribbonId">The ribbon ID.</param>
        /// <param name="tabId">The tab ID.</param>
        /// <param name="defaultId">The default ID to return if tab is missing.</param>
        /// <returns>The ID of the tab appearing before the specified tab, or defaultId if not found.</returns>
        private static string FindRestoredTabIdBefore(string ribbonId, string tabId, string defaultId)
        {
            return InvRibbonPersistMgr.Instance.FindRestoredTabIdBefore(ribbonId, tabId, defaultId);
        }

        /// <summary>
        /// Finds the ID of the panel appearing after the specified panel in the restored state.
        /// </summary>
        /// <param name="ribbonId">The ribbon ID.</param>
        /// <param name="tabId">The tab ID.</param>
        /// <param name="panelId">The panel ID.</param>
        /// <param name="defaultId">The default ID to return if panel is missing.</param>
        /// <returns>The ID of the panel appearing after the specified panel, or defaultId if not found.</returns>
        private static string FindRestoredPanelIdAfter(string ribbonId, string tabId, string panelId, string defaultId)
        {
            return InvRibbonPersistMgr.Instance.FindRestoredPanelIdAfter(ribbonId, tabId, panelId, defaultId);
        }

        /// <summary>
        /// Finds the ID of the panel appearing before the specified panel in the restored state.
        /// </summary>
        /// <param name="ribbonId">The ribbon ID.</param>
        /// <param name="tabId">The tab ID.</param>
        /// <param name="panelId">The panel ID.</param>
        /// <param name="defaultId">The default ID to return if panel is missing.</param>
        /// <returns>The ID of the panel appearing before the specified panel, or defaultId if not found.</returns>
        private static string FindRestoredPanelIdBefore(string ribbonId, string tabId, string panelId, string defaultId)
        {
            return InvRibbonPersistMgr.Instance.FindRestoredPanelIdBefore(ribbonId, tabId, panelId, defaultId);
        }

        /// <summary>
        /// Restores the state of an entire ribbon tab, including its panel states and command button states.
        /// This method looks up the specified tab in the restored state persistence manager,
        /// applying the corresponding values to the real tab.
        /// </summary>
        /// <param name="ribbonId">The ID of the ribbon containing the tab.</param>
        /// <param name="tabId">The ID of the tab whose state should be restored.</param>
        private static void RestoreTabState(string ribbonId, string tabId)
        {
            InvRibbonPersistMgr.Instance.RestoreTabState(ribbonId, tabId);
        }

        /// <summary>
        /// Restores the state of an entire panel, including all of its items
        /// </summary>
        /// <param name="ribbonId">The ID of the ribbon containing the panel.</param>
        /// <param name="tabId">The ID of the tab containing the panel.</param>
        /// <param name="panelId">The ID of the panel whose state should be restored.</param>
        private static void RestorePanelState(string ribbonId, string tabId, string panelId)
        {
            InvRibbonPersistMgr.Instance.RestorePanelState(ribbonId, tabId, panelId);
        }

        /// <summary>
        /// Restores the properties of a command button within a ribbon panel to a previously saved state.
        /// </summary>
        /// <param name="ribbonId">The ID of the ribbon containing the button.</param>
        /// <param name="tabId">The ID of the tab on the ribbon containing the button.</param>
        /// <param name="panelId">The ID of the panel on the ribbon containing the button.</param>
        /// <param name="cmdId">The ID of the command button within the panel to restore.</param>
        private static void RestoreCommandButtonState(string ribbonId, string tabId, string panelId, string cmdId)
        {
            InvRibbonPersistMgr.Instance.RestoreCommandButtonState(ribbonId, tabId, panelId, cmdId);
        }

        /// <summary>
        /// Returns the InvAIRLook Ribbon Dictionary.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, InvFlowRibbonControl> Ribbons
        {
            get
            {
                return CommonPage.Instance.RibbonDictionary;
            }
        }

        private IRibbonMessages RibbonMessageHandler
        {
            get
            {
                return ContentUtil.RibbonMessageHandler;
            }
        }

        /// <summary>
        /// Returns the auto-hide state of the activated ribbon
        /// </summary>
        public int GetRibbonHideMode()
        {
            // The enum value is cast to int so callers outside the ribbon library can use it;
            // SetRibbonHideMode casts it back.
            return (int)((RibbonControl)ActiveRibbon).AutoHideMode;
        }

        /// <summary>
        /// Sets the hide state for the active ribbon
        /// </summary>
        /// <param name="iState"></param>
        /// <returns></returns>
        public bool SetRibbonHideMode(int iState)
        {
            ((RibbonControl)ActiveRibbon).AutoHideMode = (RibbonAutoHideMode)iState;
            return true;
        }

        /// <summary>
        /// Find RibbonItem with given internal name and type in panel.
        /// </summary>
        /// <param name="strInternalCmdName"> String of internal name of command.</param>
        /// <param name="panel"> RibbonPanel to search the RibbonItem in.</param>
        /// <returns>RibbonItem</returns>
        private RibbonItem FindItemByCmdInPanel(string strInternalCmdName, RibbonPanel panel)
        {
            // Only InvFlowRibbonButton items match; other item types with the same id are never
            // returned.
            foreach (RibbonItem item in FlowRibbonPanel.GetFlowItemEnumerator(panel))
            {
                if (item is InvFlowRibbonButton)
                {
                    InvFlowRibbonButton btn = (InvFlowRibbonButton)item;
                    if (btn.Id == strInternalCmdName)
                        return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Removes RibbonItem command button by using internal name.
        /// </summary>
        /// <param name="strInternalCmdName"> String of internal name of command.</param>
        /// <returns></returns>
        public void RemoveCommandButtonByInternalName(string strInternalCmdName)
        {
            // Removes the command from every panel of every ribbon, not just the active one.
            // Panels whose source is not a flow panel source are skipped.
            foreach (RibbonControl ribbon in FlowRibbonControl.Ribbons())
            {
                if (ribbon != null)
                {
                    foreach (RibbonTab tab in ribbon.Tabs)
                    {
                        if (tab != null)
                        {
                            foreach (RibbonPanel panel in tab.Panels)
                            {
                                if (panel != null)
                                {
                                    FlowRibbonPanelSource panelSource = panel.Source as FlowRibbonPanelSource;

                                    if (panelSource != null)
                                        panelSource.RemoveItem(strInternalCmdName);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns RibbonItem with internal name when parameters for tab and panel are provided.
        /// </summary>
        /// <param name="strRibbonId">String of RibbonID</param>
        /// <param name="strInternalCmdName">String of internal name of command.</param>
        /// <param name="strTabId">String of TabID to search in, or empty for all tabs; outputs String of TabID</param>
        /// <param name="strPanelId">Outputs String of PanelID</param>
        /// <returns></returns>
        public string FindRibbonCommandButton(string strRibbonId, string strInternalCmdName, ref string strTabId, ref string strPanelId)
        {
            RibbonItem item = null;
            RibbonTab tab = null;
            RibbonPanel panel = null;

            //search in ribbon panels, only in the given tab when a tab id is given
            InvFlowRibbonControl pRibbon = GetRibbon(strRibbonId);

            if (pRibbon == null)
                return null;

            // iterate through tabs of ribbon
            foreach (RibbonTab t in pRibbon.Tabs)
            {
                if (strTabId != null && strTabId.Length > 0 && t.Id != strTabId)
                    continue;

                // tab and panel are kept in outer variables so that, once found, the output
                // ids describe where the match was.
                tab = t;

                // iterate through panels of tab
                if (strPanelId == null || strPanelId.Length <= 0)
                {
                    foreach (RibbonPanel p in t.Panels)
                    {
                        panel = p;

                        if ((item = FindItemByCmdInPanel(strInternalCmdName, p)) != null)
                            break;
                    }
                }
                else
                {  // find if panel exists in tab
                    panel = t.FindPanel(strPanelId);

                    if (panel != null)
                    {
                        item = FindItemByCmdInPanel(strInternalCmdName, panel);

                        if (item != null)
                            break; // found the appropriate item
                    }
                }

                // skip the loop
                if (item != null)
                    break;
            }

            //search RibbonItem using internal name
            if (item != null && item is InvFlowRibbonButton)
            {
                InvFlowRibbonButton btn = (InvFlowRibbonButton)item;

                if (btn.Id == strInternalCmdName)
                {
                    strTabId = tab.Id;
                    // The panel's Source id is returned, not the panel's own id, because other
                    // lookups use the source id as the panel id.
                    strPanelId = panel.Source.Id;

                    return btn.Id;
                }
            }

            return null;
        }

        /// <summary>
        /// Removes only the first item whose id matches ordinally and returns true. Searching is
        /// one level deep, and an unmatched or empty collection returns false.
        /// </summary>
        private static bool _RemoveItemById(RibbonItemCollection items, string strItemId)
        {
            foreach (RibbonItem item in items)
            {
                if (string.CompareOrdinal(GetControlId(item), strItemId) == 0)
                {
                    // Returning right after Remove keeps the foreach from continuing over a
                    // collection that has just changed.
                    items.Remove(item);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Develeper is able to remove a command button item from the Inventor File Browser by using:
        ///     internal command name of the command; or
        ///     unique command button item name;
        /// </summary>
        /// <param name="strParentCmdId"> a string of the file menu internal command name</param>
        /// <param name="strItemId"> a string of the ribbon item identifier, which may be left empty if command is set on ribbon </param>
        public bool RemoveFileBrowserCommandButton(string strParentCmdId, string strItemId)
        {
            ApplicationMenu pApplicationMenu = ComponentManager.ApplicationMenu;

            // Determine if item is at the top level
            if (string.IsNullOrEmpty(strParentCmdId))
                return _RemoveItemById(pApplicationMenu.MenuContent.Items, strItemId);

            // Get the parent item
            ApplicationMenuItem pMenu = _FindRibbonItemInCollection(pApplicationMenu.MenuContent.Items, strParentCmdId) as ApplicationMenuItem;
            if (pMenu == null)
                return false;

            // Find the child item and remove it
            return _RemoveItemById(pMenu.Items, strItemId);
        }

        /// <summary>
        /// Develeper is able to remove a command button item from the Inventor Help menu by using:
        ///     internal command name of the command; or
        ///     unique command button item name;
        /// </summary>
        /// <param name="strParentCmdId"> a string of the ribbon internal command name</param>
        /// <param name="strItemId"> a string of the ribbon item identifier, which may be left empty if command is set on ribbon </param>
        public bool RemoveHelpCommandButton(string strParentCmdId, string strItemId)
        {
            // The cast assumes the help button is a RibbonListButton; any other type throws
            // InvalidCastException.
            RibbonItemCollection items = ((RibbonListButton)ComponentManager.HelpButton).Items;

            // Determine if item is at the top level
            if (string.IsNullOrEmpty(strParentCmdId))
                return _RemoveItemById(items, strItemId);

            // Get the parent item
            RibbonMenuItem pMenu = _FindRibbonItemInCollection(items, strParentCmdId) as RibbonMenuItem;
            if (pMenu == null)
                return false;

            // Find the child item and remove it
            return _RemoveItemById(pMenu.Items, strItemId);
        }

        /// <summary>
        /// Removes a command button item from the Inventor QuickAccessToolbar by its item id.
        /// </summary>
        /// <param name="strRibbonId"> a string of the ribbon identifier </param>
        /// <param name="strParentCmdId"> a string of the parent item internal command name, empty for a top level item </param>
        /// <param name="strItemId"> a string of the ribbon item identifier </param>
        public bool RemoveQATCommandButton(string strRibbonId, string strParentCmdId, string strItemId)
        {
            // check args
            if (string.IsNullOrEmpty(strRibbonId))
                return false;

            InvFlowRibbonControl pRibbon = GetRibbon(strRibbonId);
            if (pRibbon == null)
                return false;

            // Get the QAT source
            QuickAccessToolBarSource pQatSource = QATUtil.GetQatSource(strRibbonId);

            // Check if the item is at the top level of the QAT items
            if (string.IsNullOrEmpty(strParentCmdId))
            {
                foreach (RibbonItem item in pQatSource.Items)
                {
                    if (string.CompareOrdinal(GetControlId(item), strItemId) == 0)
                    {
                        // The current QAT state is saved first and the source fetched again,
                        // because saving may replace the source object. The removal then works on
                        // the fresh source.
                        QATUtil.SaveCurrentQATStates();
                        pQatSource = QATUtil.GetQatSource(strRibbonId);
                        QATUtil.RemoveQatItem(item, pQatSource);
                        // The item is also dropped from the customize-visibility list, so it does
                        // not stay as a hidden option after removal.
                        _RemoveItemById(pQatSource.CustomizeVisibilityItems, strItemId);
                        // Pushes the changed source back to the ribbon's displayed QAT; without it
                        // the removal would not show.
                        QATUtil.UpdateCurrentQat(strRibbonId, pQatSource);
                        return true;
                    }
                }

                return false;
            }

            // Get the parent item
            RibbonListButton pListButton = _FindRibbonItemInCollection(pQatSource.Items, strParentCmdId) as RibbonListButton;
            if (pListButton == null)
                return false;

            // Find the child item and remove it
            return _RemoveItemById(pListButton.Items, strItemId);
        }

        /// <summary>
        /// Returns the panel source for a ribbon panel, if it exists.
        /// </summary>
        private FlowRibbonPanelSource GetRibbonPanelSource(RibbonPanel panel)
        {
            return panel.Source as FlowRibbonPanelSource;
        }

        /// <summary>
        /// Removes a Ribbon controls.
        /// </summary>
        /// <param name="strRibbonId"></param>
        /// <param name="strInternalCmdName"></param>
        /// <param name="strTabId"></param>
        /// <param name="strPanelId"></param>
        /// <param name="strParentCmdId"></param>
        /// <param name="strItemId"></param>
        /// <returns></returns>
        public bool RemoveRibbonCommandButton(string strRibbonId, string strInternalCmdName, string strTabId,
            string strPanelId, string strParentCmdId, string strItemId)
        {
            // check args
            if (string.IsNullOrEmpty(strRibbonId))
                return false;

            InvFlowRibbonControl pRibbon = GetRibbon(strRibbonId);
            if (pRibbon == null)
                return false;

            // check if exists RibbonCommandButton
            RibbonTab pTab = null;
            RibbonPanel pPanel = null;
            RibbonItem pItem;

            string sTabId = strTabId, sPanelId = strPanelId, sItemId = strItemId;
            // The caller's location is used only when tab, panel and item ids are all non-empty;
            // otherwise a search by internal command name replaces them. A null strTabId,
            // strPanelId or strItemId throws here.
            if ((strTabId.Length <= 0) || (strPanelId.Length <= 0) || (strItemId.Length <= 0))
                sItemId = FindRibbonCommandButton(strRibbonId, strInternalCmdName, ref sTabId, ref sPanelId);

            if (sItemId == null || sItemId.Length <= 0)
                return false;

            // sTabId may have been replaced by the search; an empty tab means the panel is
            // searched across the whole ribbon.
            if (sTabId.Length > 0)
                pTab = pRibbon.FindTab(sTabId);

            if (sPanelId != null && sPanelId.Length > 0)
            {
                if (pTab != null)
                    pPanel = pTab.FindPanel(sPanelId);
                else
                    pPanel = pRibbon.FindPanel(sPanelId, false);
            }

            // With no panel found, the tab is scanned for the item, and pPanel is set to the panel
            // that holds it.
            if (pPanel == null && pTab != null)
                pTab.FindItem(sItemId, ref pPanel);

            // if panel exists in tab it will be executed
            if (pPanel != null)
            {
                // determine if item is at the top level
                if (string.IsNullOrEmpty(strParentCmdId))
                {
                    // try to find the RibbonItem on the panel
                    pItem = FindRibbonControl(pPanel, sItemId, false);
                    if (pItem == null)
                    {
                        // search the ribbon if it wasn't found in the panel
                        pItem = pRibbon.FindItem(sItemId, false);
                    }

                    if (pItem != null)
                    {
                        FlowRibbonPanelSource panelSource = GetRibbonPanelSource(pPanel);
                        if (panelSource == null)
                        {
                            return false;
                        }

                        panelSource.RemoveItem(pItem);
                        // NeedsReflow makes the panel lay out its remaining items again after the
                        // removal.
                        panelSource.NeedsReflow = true;
                        return true;
                    }
                }
                else if (!string.IsNullOrEmpty(strParentCmdId))
                {
                    // try to find the RibbonItem on the panel
                    pItem = FindRibbonControl(pPanel, strParentCmdId, false);
                    if (pItem == null)
                    {
                        // search the ribbon if it wasn't found in the panel
                        pItem = pRibbon.FindItem(strParentCmdId, false);
                    }

                    // if RibbonItem is found
                    if (pItem != null)
                    {
                        //find it's parent item - should be split button
                        RibbonListButton pSplitBtn = pItem as RibbonListButton;
                        if (pSplitBtn != null)
                            return _RemoveItemById(pSplitBtn.Items, strItemId);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Set the common properties to passed itemt.
        /// </summary>
        /// <param name="item"> RibbonItem </param>
        /// <param name="itemId"> a string of the ribbon item identifier </param>
        /// <param name="bIsBuildin"> true if the command is build-in of inventor environment, otherwise false </param>
        /// <param name="strButtonText"> a string of the ribbon item text </param>
        /// <param name="strTooltip"> a string of the ribbon item tooltip </param>
        /// <param name="strDescription"> a string of the ribbon item description </param>
        private bool SetRibbonItemCommonProperties(RibbonItem item, string itemId, bool bIsBuildin,
            string strButtonText, string strTooltip, string strDescription,
            IntPtr hImage, IntPtr hLargeImage, bool bShowText, bool bUseLargeIcon)
        {
            if (item == null || string.IsNullOrEmpty(itemId))
                return false;

            item.ShowText = bShowText;
            // Large icons pair with vertical orientation and standard icons with horizontal
            // orientation; only RibbonButton has an orientation to set.
            item.Size = (bUseLargeIcon ? RibbonItemSize.Large : RibbonItemSize.Standard);
            if (item is RibbonButton)
                (item as RibbonButton).Orientation = (bUseLargeIcon ? System.Windows.Controls.Orientation.Vertical : System.Windows.Controls.Orientation.Horizontal);

            // The shorter overload checks the item and id again, so a null item fails in either
            // overload.
            return SetRibbonItemCommonProperties(item, itemId, bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage);
        }

        private bool SetRibbonItemCommonProperties(RibbonItem item, string itemId, bool bIsBuildin,
            string strButtonText, string strTooltip, string strDescription,
            IntPtr hImage, IntPtr hLargeImage)
        {
            if (item == null || string.IsNullOrEmpty(itemId))
                return false;

            // Show the image (intentionally set regardless of whether we're using icons/images or not!)
            item.ShowImage = true;

            // Clone mode: the template control replaces every visual property, so the text,
            // tooltip and image arguments are ignored here.
            if (s_ControlUsedForCreate != null)
            {
                // Make sure that the new item is of the same type and has the same id - should clone only the same control!
                if (string.IsNullOrEmpty(GetControlId(s_ControlUsedForCreate)) ||
                    (string.CompareOrdinal(itemId, GetControlId(s_ControlUsedForCreate)) != 0))
                    return false;

                // Only these seven properties are copied; size, orientation and ShowText come from
                // the caller through the other overload.
                item.Text = s_ControlUsedForCreate.Text;
                item.Name = s_ControlUsedForCreate.Name;
                item.Description = s_ControlUsedForCreate.Description;
                item.ToolTip = s_ControlUsedForCreate.ToolTip;
                item.Image = s_ControlUsedForCreate.Image;
                item.LargeImage = s_ControlUsedForCreate.LargeImage;
                item.KeyTip = s_ControlUsedForCreate.KeyTip;
            }
            else
            {
                item.Text = strButtonText;
                item.Description = strDescription;

                // Leave the RibbonItem tooltip unchanged if it's a builtin command and has a specialized ToolTip.
                // For non-builtin commands, tooltip always needs to change since the item may have
                // been cloned as part of being moved.
                if (!bIsBuildin || !Autodesk.Inventor.InvAIRLookResources.Module.HasToolTip(itemId))
                    item.ToolTip = strTooltip;

                // Built-in commands with their own resources get images from those resources, and
                // the handles are not used.
                if (bIsBuildin && Autodesk.Inventor.InvAIRLookResources.Module.Resources.Contains(itemId))
                {
                    item.LargeImage = InvFlowRibbonUtil.Image(item, true);
                    item.Image = InvFlowRibbonUtil.Image(item, false);
                }
                else
                {
                    // And now update the images...
                    if (IntPtr.Zero != hImage)
                    {
                        // A handle equal to CACHED_IMAGE reuses the image stored earlier by
                        // CacheRibbonImages under the same itemId.
                        if (CACHED_IMAGE == hImage)
                            item.Image = InvFlowRibbonUtil.Image(itemId, false, false);
                        else
                            item.Image = InvUtil.GetBitmapSourceFromHIcon(hImage);
                    }

                    // A zero large-image handle leaves item.LargeImage as it was.
                    if (IntPtr.Zero != hLargeImage)
                    {
                        if (CACHED_IMAGE == hLargeImage)
                            item.LargeImage = InvFlowRibbonUtil.Image(itemId, true, false);
                        else
                            item.LargeImage = InvUtil.GetBitmapSourceFromHIcon(hLargeImage);
                    }

                    // Whatever images the item now holds are cached under itemId, so a later call
                    // can pass CACHED_IMAGE to restore them, for example when the button is moved.
                    APIRibbonItemImages.CacheRibbonImages(itemId, item.Image as BitmapSource, item.LargeImage as BitmapSource);
                }
            }

            // New items support large image flyouts.
            if (InvFlowRibbonUtil.IsInternalItem(itemId))
            {
                if (item.Image == null)
                    item.Image = InvFlowRibbonUtil.Image(item, false);

                if (item.LargeImage == null)
                    item.LargeImage = InvFlowRibbonUtil.Image(item, true);
            }

            return true;
        }

        private RibbonItem GetRibbonCommandItem(
                string sRibbonForDef,
                string sTabForDef,
                string sPanelForDef,
                string sParentCmdForDef,
                string strInternalCmdName)
        {
            // The ribbon id chooses where to look: none means the application menu; a ribbon id
            // without a tab means that ribbon's QAT; both mean a panel on that flow ribbon.
            if (string.IsNullOrEmpty(sRibbonForDef))
            {
                // The definition ribbon is not provided - maybe it is an indicator
                // on an application menu? If not, it does not exist!
                ApplicationMenu pApplicationMenu = ComponentManager.ApplicationMenu;
                if (pApplicationMenu == null)
                    return null;

                // Iterate through the commands
                foreach (RibbonItem pItem in pApplicationMenu.MenuContent.Items)
                {
                    // Determine if an item at the top level is being sought
                    if (string.IsNullOrEmpty(sParentCmdForDef))
                    {
                        // If the item has the correct Id and is an application menu item, then return it
                        if (string.CompareOrdinal(strInternalCmdName, GetControlId(pItem)) == 0 && pItem is ApplicationMenuItem)
                            return pItem;
                    }
                    else if (string.CompareOrdinal(sParentCmdForDef, GetControlId(pItem)) == 0 && (pItem is ApplicationMenuItem))
                    {
                        // Since the item is the parent, return the child item if it exists
                        ApplicationMenuItem pParentMenuItem = pItem as ApplicationMenuItem;
                        // The first parent whose id matches ends the search, even when it has no
                        // children or no matching child.
                        return pParentMenuItem.HasItems ? _FindRibbonItemInCollection(pParentMenuItem.Items, strInternalCmdName) : null;
                    }
                }
            }
            else if (string.IsNullOrEmpty(sTabForDef))
            {
                // The definition tab is not provided - maybe it is a quick
                // access toolbar button?  If not, it does not exist!
                QuickAccessToolBarSource qat = QATUtil.GetQatSource(sRibbonForDef);

                // Iterate through the QAT's items to find the command to clone
                foreach (RibbonItem pItem in qat.Items)
                {
                    // Determine if an item at the top level is being sought
                    if (string.IsNullOrEmpty(sParentCmdForDef))
                    {
                        // If the item has the correct Id and is a ribbon button, then return it
                        if (string.CompareOrdinal(strInternalCmdName, GetControlId(pItem)) == 0 && pItem is RibbonButton)
                            return pItem;
                    }
                    else if (string.CompareOrdinal(sParentCmdForDef, GetControlId(pItem)) == 0)
                        return GetChildItem(pItem, strInternalCmdName);
                    // Since the item is the parent, return the child item if it exists
                }
            }
            else
            {
                // Since none of the above has failed, it must be located on a flow ribbon
                InvFlowRibbonControl pRibbon = GetRibbon(sRibbonForDef);
                if (pRibbon == null)
                    return null;

                // iterate through tabs of ribbon
                RibbonTab pTab = pRibbon.FindTab(sTabForDef);
                if (pTab == null)
                    return null;

                RibbonPanel pPanel = pTab.FindPanel(sPanelForDef);
                if (pPanel == null)
                    return null;

                // iterate through panel items to find command
                RibbonItemEnumerator enu = FlowRibbonPanel.GetFlowItemEnumerator(pPanel);
                if (string.IsNullOrEmpty(sParentCmdForDef))
                {
                    // Get the command item if it exists on the panel
                    enu.Reset();
                    while (enu.MoveNext())
                    {
                        RibbonItem item = enu.Current;

                        // if RibbonItem is found
                        if (string.CompareOrdinal(strInternalCmdName, GetControlId(item)) == 0)
                            return item;
                    }
                }
                else
                {
                    // Get the parent item of the command if it exists on the panel
                    RibbonItem parentItem = null;

                    enu.Reset();
                    while (enu.MoveNext())
                    {
                        RibbonItem iem = enu.Current;

                        if (string.CompareOrdinal(sParentCmdForDef, GetControlId(iem)) == 0)
                        {
                            parentItem = iem;
                            break;
                        }
                    }

                    // When no parent matches, parentItem is null, and the result depends on how
                    // GetChildItem handles null.
                    return GetChildItem(parentItem, strInternalCmdName);
                }
            }

            return null;
        }

        private RibbonItem GetHelpCommandItem(string sParentCmdForDef, string strInternalCmdName)
        {
            RibbonItemCollection collection = ((RibbonListButton)ComponentManager.HelpButton).Items;

            // Iterate through the commands
            foreach (RibbonItem item in collection)
            {
                // Determine if an item at the top level is being sought
                if (string.IsNullOrEmpty(sParentCmdForDef))
                {
                    // Only RibbonMenuItem entries count, at the top level and as parents, so other
                    // help entries with the same id are ignored.
                    if (string.CompareOrdinal(strInternalCmdName, GetControlId(item)) == 0 && item is RibbonMenuItem)
                        return item;
                }
                else if (string.CompareOrdinal(sParentCmdForDef, GetControlId(item)) == 0 && (item is RibbonMenuItem))
                {
                    RibbonMenuItem pParentMenuItem = item as RibbonMenuItem;
                    return pParentMenuItem.HasItems ? _FindRibbonItemInCollection(pParentMenuItem.Items, strInternalCmdName) : null;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds the multi command item to the Inventor File Browser.
        /// </summary>
        /// <param name="strItemId"> a string of the ribbon item identifier </param>
        /// <param name="itemType"> a type of the ribbon item </param>
        /// <param name="bIsBuildin"> true if the command is build-in of inventor environment, otherwise false </param>
        /// <param name="strItemIdAfter"> </param>
        /// <param name="bAfter"> </param>
        /// <param name="strButtonText"> a string of the ribbon item text </param>
        /// <param name="strTooltip"> a string of the ribbon item Tooltip </param>
        /// <param name="strDescription"> a string of the ribbon item description </param>
        /// <param name="hImage"> a handle to the image that shows up in the small icon area,
        ///             pass NULL to preserve the current image when moving the button,
        ///             pass CACHED_IMAGE to use the preserved image when moving the button</param>
        /// <param name="hLargeImage"> a handle to the image that shows up in the large icon area
        ///             pass NULL to preserve the current image when moving the button,
        ///             pass CACHED_IMAGE to use the preserved image when moving the button </param>
        /// <param name="bShowText"> if the button text should show up when the button is used on the ribbon </param>
        /// <param name="bUseLargeIcon"> if the large icon should be used </param>
        public bool AddFileBrowserMultiCommandItem(string strItemId, int itemType, bool bIsBuildin, string strItemIdAfter, bool bAfter,
            string strButtonText, string strTooltip, string strDescription, IntPtr hImage, IntPtr hLargeImage, bool bShowText, bool bUseLargeIcon)
        {
            // Make sure a command id is supplied
            if (string.IsNullOrEmpty(strItemId))
                return false;

            // Get the file menu
            ApplicationMenu pApplicationMenu = ComponentManager.ApplicationMenu;

            // Determine not to add the item if it already exists
            if (_FindRibbonItemInCollection(pApplicationMenu.MenuContent.Items, strItemId) != null)
                return false;

            // Set up the item properties (common to all item types)
            InvApplicationMenuItem pMenu = APIObjectsCreator.CreateApplicationMenuItem(strItemId);
            // Application menu items are always created with text shown and a large icon, whatever
            // bShowText and bUseLargeIcon say.
            if (!SetRibbonItemCommonProperties(pMenu as RibbonItem, strItemId, bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage, true, true))
                return false;

            // Set up properties that are specific to each item type
            switch (itemType)
            {
                // The item is created and set up before the type check, so an unknown itemType
                // returns false and the item is never inserted.
                case (int)InvMultiCommandItemType.eSplitMenuButton:
                    pMenu.IsSplit = true;
                    break;
                case (int)InvMultiCommandItemType.eMenu:
                    pMenu.IsSplit = false;
                    break;
                // A brand menu is built the same way as a plain menu, as a non-split item.
                case (int)InvMultiCommandItemType.eBrandMenu:
                    pMenu.IsSplit = false;
                    break;
                default:
                    return false;
            }

            // Insert the new item into the menu in the appropriate spot
            return _InsertItemToCollection(pApplicationMenu.MenuContent.Items, pMenu, strItemIdAfter, bAfter, false);
        }

        /// <summary>
        /// Adds the multi command item with ribbon item definition to the Inventor File Browser.
        /// </summary>
        /// <param name="strItemId"> a string of the ribbon item identifier </param>
        /// <param name="itemType"> a type of the ribbon item </param>
        /// <param name="bIsBuildin"> true if the command is build-in of inventor environment, otherwise false </param>
        /// <param name="strItemIdAfter"> </param>
        /// <param name="bAfter"> </param>
        /// <param name="sRibbonForDef"> a string of the parent item ribbon identifier </param>
        /// <param name="sTabForDef"> a string of the parent item ribbon tab identifier </param>
        /// <param name="sPanelForDef"> a string of the parent item ribbon panel identifier </param>
        /// <param name="sParentCmdForDef"> a string of the parent item ribbon internal button id, can be empty </param>
        /// <param name="bShowText"> if the button text should show up when the button is used on the ribbon </param>
        /// <param name="bUseLargeIcon"> if the large icon should be used </param>
        public bool AddFileBrowserMultiCommandItemWithDef(
                string strItemId,
                int itemType,
                bool bIsBuildin,
                string strItemIdAfter,
                bool bAfter,
                string sRibbonForDef,
                string sTabForDef,
                string sPanelForDef,
                string sParentCmdForDef,
                bool bShowText,
                bool bUseLargeIcon)
        {
            // Retrieve the command we are going to clone
            RibbonItem pCommand = GetRibbonCommandItem(
                sRibbonForDef, sTabForDef, sPanelForDef, sParentCmdForDef, strItemId);

            if (pCommand == null)
                return false;

            // While this is set, SetRibbonItemCommonProperties copies text, tooltip, images and
            // key tip from pCommand and ignores the empty strings and zero handles passed below.
            s_ControlUsedForCreate = pCommand;

            string sTemp = "";
            bool bReturn = AddFileBrowserMultiCommandItem(strItemId, itemType, bIsBuildin, strItemIdAfter, bAfter,
                                                          sTemp, sTemp, sTemp, IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon);

            // Cleared on both success and failure so the next add is not cloned from this command.
            s_ControlUsedForCreate = null;

            return bReturn;
        }

        /// <summary>
        /// Adds the multi command item with ribbon item definition to the Inventor File Browser's HelpButton.
        /// </summary>
        /// <param name="strItemId"> a string of the ribbon item identifier </param>
        /// <param name="itemType"> a type of the ribbon item </param>
        /// <param name="bIsBuildin"> true if the command is build-in of inventor environment, otherwise false </param>
        /// <param name="strItemIdAfter"> </param>
        /// <param name="bAfter"> </param>
        /// <param name="sParentCmdForDef"> a string of the parent item help button internal command name </param>
        /// <param name="bShowText"> if the button text should show up when the button is used on the ribbon </param>
        /// <param name="bUseLargeIcon"> if the large icon should be used </param>
        public bool AddFileBrowserMultiCommandItemWithHelpDef(
                string strItemId,
                int itemType,
                bool bIsBuildin,
                string strItemIdAfter,
                bool bAfter,
                string sParentCmdForDef,
                bool bShowText,
                bool bUseLargeIcon)
        {
            // Retrieve the command we are going to clone
            RibbonItem pCommand = GetHelpCommandItem(sParentCmdForDef, strItemId);

            if (pCommand == null)
                return false;

            // Same cloning pattern as the ribbon-definition overload, but the template comes from
            // the help menu.
            s_ControlUsedForCreate = pCommand;

            string sTemp = "";
            bool bReturn = AddFileBrowserMultiCommandItem(strItemId, itemType, bIsBuildin, strItemIdAfter, bAfter,
                                                          sTemp, sTemp, sTemp, IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon);

            // Cleared on both success and failure so the next add is not cloned from this command.
            s_ControlUsedForCreate = null;

            return bReturn;
        }

        /// <summary>
        /// Adds the multi command item to the Inventor Help menu.
        /// </summary>
        /// <param name="strItemId"> a string of the ribbon item identifier </param>
        /// <param name="itemType"> a type of the ribbon item </param>
        /// <param name="bIsBuildin"> true if the command is build-in of inventor environment, otherwise false </param>
        /// <param name="strItemIdAfter"> </param>
        /// <param name="bAfter"> </param>
        /// <param name="strButtonText"> a string of the ribbon item text </param>
        /// <param name="strTooltip"> a string of the ribbon item Tooltip </param>
        /// <param name="strDescription"> a string of the ribbon item description </param>
        /// <param name="hImage"> a handle to the image that shows up in the small icon area,
        ///             pass NULL to preserve the current image when moving the button,
        ///             pass CACHED_IMAGE to use the preserved image when moving the button </param>
        /// <param name="hLargeImage"> a handle to the image that shows up in the large icon area
        ///             pass NULL to preserve the current image when moving the button,
        ///             pass CACHED_IMAGE to use the preserved image when moving the button </param>
        /// <param name="bShowText"> if the button text should show up when the button is used on the ribbon </param>
        /// <param name="bUseLargeIcon"> not used for help menu items </param>
        public bool AddHelpMultiCommandItem(string strItemId, int itemType, bool bIsBuildin, string strItemIdAfter, bool bAfter,
            string strButtonText, string strTooltip, string strDescription, IntPtr hImage, IntPtr hLargeImage, bool bShowText, bool bUseLargeIcon)
        {
            // Make sure a command id is supplied
            if (string.IsNullOrEmpty(strItemId))
                return false;

            // Get the help menu items
            RibbonItemCollection items = ((RibbonListButton)ComponentManager.HelpButton).Items;

            // Determine not to add the item if it already exists
            if (_FindRibbonItemInCollection(items, strItemId) != null)
                return false;

            // Set up the item properties (only support message command)
            InvFlowRibbonMenuItem pMenu = APIObjectsCreator.CreateFlowMenuItem(strItemId);
            // Help items always show text and always use the standard icon size; itemType and
            // bUseLargeIcon are not used.
            if (!SetRibbonItemCommonProperties(pMenu as RibbonItem, strItemId, bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage, true, false))
                return false;

            // Insert the new item into the menu in the appropriate spot
            return _InsertItemToCollection(items, pMenu, strItemIdAfter, bAfter, false);
        }

        /// <summary>
        /// Adds the multi command item with ribbon item definition to the Inventor Help menu.
        /// </summary>
        /// <param name="strItemId"> a string of the ribbon item identifier </param>
        /// <param name="itemType"> a type of the ribbon item </param>
        /// <param name="bIsBuildin"> true if the command is build-in of inventor environment, otherwise false </param>
        /// <param name="strItemIdAfter"> </param>
        /// <param name="bAfter"> </param>
        /// <param name="sRibbonForDef"> a string of the parent item ribbon identifier </param>
        /// <param name="sTabForDef"> a string of the parent item ribbon tab identifier </param>
        /// <param name="sPanelForDef"> a string of the parent item ribbon panel identifier </param>
        /// <param name="sParentCmdForDef"> a string of the parent item ribbon internal button id, can be empty </param>
        /// <param name="bShowText"> if the button text should show up when the button is used on the ribbon </param>
        /// <param name="bUseLargeIcon"> not used for help menu items </param>
        public bool AddHelpMultiCommandItemWithDef(
                string strItemId,
                int itemType,
                bool bIsBuildin,
                string strItemIdAfter,
                bool bAfter,
                string sRibbonForDef,
                string sTabForDef,
                string sPanelForDef,
                string sParentCmdForDef,
                bool bShowText,
                bool bUseLargeIcon)
        {
            // Retrieve the command we are going to clone
            RibbonItem pCommand = GetRibbonCommandItem(
                sRibbonForDef, sTabForDef, sPanelForDef, sParentCmdForDef, strItemId);

            if (pCommand == null)
                return false;

            // Cloning is only honoured when pCommand's id equals strItemId; otherwise the add
            // fails in SetRibbonItemCommonProperties.
            s_ControlUsedForCreate = pCommand;

            string sTemp = "";
            bool bret = AddHelpMultiCommandItem(strItemId, itemType, bIsBuildin, strItemIdAfter, bAfter,
                                                          sTemp, sTemp, sTemp, IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon);
            // Cleared on both success and failure so the next add is not cloned from this command.
            s_ControlUsedForCreate = null;

            return bret;
        }

        /// <summary>
        /// Adds the multi command item with help menu item definition to the Inventor Help menu.
        /// </summary>
        /// <param name="strItemId"> a string of the ribbon item identifier </param>
        /// <param name="itemType"> a type of the ribbon item </param>
        /// <param name="bIsBuildin"> true if the command is build-in of inventor environment, otherwise false </param>
        /// <param name="strItemIdAfter"> </param>
        /// <param name="bAfter"> </param>
        /// <param name="sParentCmdForDef"> a string of the parent item help button internal command name </param>
        /// <param name="bShowText"> if the button text should show up when the button is used on the ribbon </param>
        /// <param name="bUseLargeIcon"> not used for help menu items </param>
        public bool AddHelpMultiCommandItemWithHelpDef(
                string strItemId,
                int itemType,
                bool bIsBuildin,
                string strItemIdAfter,
                bool bAfter,
                string sParentCmdForDef,
                bool bShowText,
                bool bUseLargeIcon)
        {
            // Retrieve the command we are going to clone
            RibbonItem pCommand = GetHelpCommandItem(sParentCmdForDef, strItemId);

            if (pCommand == null)
                return false;

            // Cloning is only honoured when pCommand's id equals strItemId; otherwise the add
            // fails in SetRibbonItemCommonProperties.
            s_ControlUsedForCreate = pCommand;

            string sTemp = "";
            bool bret = AddHelpMultiCommandItem(strItemId, itemType, bIsBuildin, strItemIdAfter, bAfter,
                                                          sTemp, sTemp, sTemp, IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon);
            // Cleared on both success and failure so the next add is not cloned from this command.
            s_ControlUsedForCreate = null;

            return bret;
        }

        // Helper function for specializing splitbuttons
        private bool SetSplitButtonType(InvFlowRibbonSplitButton splitBtn, int itemType)
        {
            // IsSynchronizedWithCurrentItem decides whether the button takes on the last chosen
            // child, which the toggle types use. IsSplit decides whether the button has its own
            // click area apart from the drop-down.
            switch (itemType)
            {
                case (int)InvMultiCommandItemType.eSplitMenuButton:
                    splitBtn.IsSynchronizedWithCurrentItem = false;
                    splitBtn.IsSplit = true;
                    splitBtn.ListStyle = RibbonSplitButtonListStyle.List;
                    break;
                case (int)InvMultiCommandItemType.eSplitToggleButton:
                    splitBtn.IsSynchronizedWithCurrentItem = true;
                    splitBtn.IsSplit = true;
                    splitBtn.ListStyle = RibbonSplitButtonListStyle.List;
                    break;
                case (int)InvMultiCommandItemType.eMenu:
                    splitBtn.IsSynchronizedWithCurrentItem = false;
                    splitBtn.IsSplit = false;
                    splitBtn.ListStyle = RibbonSplitButtonListStyle.List;
                    break;
                case (int)InvMultiCommandItemType.eToggleButton:
                    splitBtn.IsSynchronizedWithCurrentItem = true;
                    splitBtn.IsSplit = false;
                    splitBtn.ListStyle = RibbonSplitButtonListStyle.List;
                    break;
                // Any other type is rejected and the button is left unchanged.
                default:
                    return false;
            }

            return true;
        }

        #endregion Public Interface

        #region Member Variables
        private static readonly APISupport mInstance = new APISupport();
        /// <summary>
        /// Sentinel handle passed as hImage or hLargeImage to mean "reuse the image cached for this
        /// item id" instead of converting an icon handle; it must never equal IntPtr.Zero, which
        /// means "leave the image unchanged".
        /// </summary>
        private static readonly IntPtr CACHED_IMAGE = (IntPtr)(-1);
        // Temporary items used when creating/moving commands
        private RibbonItem s_ControlUsedForCreate = null;
        private readonly Dictionary<string, ProgressiveTooltipData> s_CmdToRibbonToolTips;
        #endregion Member Variables
    }
}
