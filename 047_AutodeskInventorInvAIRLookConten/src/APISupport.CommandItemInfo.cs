/*
 * Reads and changes command items on the ribbons, the quick access toolbars (QAT), the application
 * menu and the help menu, locating each item by string ids. Item lookups go from ribbon to tab to
 * panel, then through the panel's flow item enumerator, and optionally one level down into a split
 * button, combo box, gallery or checklist button through GetChildItem. The Get…CommandItemInfo
 * methods return true or false and on success pass the found item to GetCommandControlItemInfo to
 * fill the caller's ref parameters. The setters change visibility, text display, size, id, text or
 * tooltip, and mark the panel's FlowRibbonPanelSource for reflow when layout may change. Ids are
 * compared ordinally, except in _GetRibbonItemByInternalName, which ignores case under the current
 * culture.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Windows;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Inventor.InvAIRLookResources.Util;
using System.Windows.Media.Imaging;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public partial class APISupport
    {
        #region Ribbon stuff
        /// <summary>
        /// With an empty panelId this sets visibility, active state and contextual state on the
        /// tab, and bDocked is not used. Otherwise it sets visibility and docking on one panel of
        /// that tab, and bActive and bContextual are not used. It returns false when the ribbon,
        /// tab or panel id does not resolve, and true otherwise, even when nothing had to change.
        /// </summary>
        public bool SetRibbonItemInfo(string strRibbonId, string tabId, string panelId, bool bVisible, bool bDocked, bool bActive, bool bContextual)
        {
            InvFlowRibbonControl ribbon = GetRibbon(strRibbonId);
            if (null == ribbon)
                return false;
            // The FindTab result is cast directly, so a tab of another type raises
            // InvalidCastException instead of producing the false return.
            InvFlowRibbonTab tab = (InvFlowRibbonTab)ribbon.FindTab(tabId);
            if (null == tab) // no valid Tab
                return false;

            if (string.IsNullOrEmpty(panelId))
            {
                // Each property is written only when it differs from the requested value, so
                // repeating a call with the same arguments leaves the tab as it is.
                if (tab.IsVisible != bVisible)
                {
                    tab.IsVisible = bVisible;
                    // The forced-off flag is recomputed only when visibility actually flips.
                    // Showing a tab with no available panels gives true && !false = true, so the
                    // tab is forced off. Hiding always gives false, which clears the flag.
                    InvControls.SetForcedOff(tab, bVisible && !tab.HasAvailablePanels);
                }

                if (tab.IsActive != bActive)
                    tab.IsActive = bActive;

                if (tab.IsContextualTab != bContextual)
                    tab.IsContextualTab = bContextual;
            }

            // change Panel
            else
            {
                // As with the tab, the panel result is cast directly to FlowRibbonPanel.
                FlowRibbonPanel panel = (FlowRibbonPanel)tab.FindPanel(panelId);
                if (null == panel) // no valid Panel
                    return false;

                if (panel.IsVisible != bVisible)
                    panel.IsVisible = bVisible;

                // IsFloating is the inverse of docked, so a mismatch shows up as equality. For
                // example, bDocked true with IsFloating true means the panel floats but should
                // dock, so IsFloating becomes false. bDocked true with IsFloating false is already
                // correct and is skipped.
                if (panel.IsFloating == bDocked) // IsFloating setting works differently for FlowRibbonPanel
                    panel.IsFloating = !bDocked;
            }

            return true;
        }

        /// <summary>
        /// Finds an application menu entry by ParentItemId, or, when childItemId is given, a child
        /// inside that entry's Items, and copies its properties into the ref arguments. It returns
        /// false and leaves every ref argument untouched when ParentItemId is empty or no item
        /// matches.
        /// </summary>
        public bool GetFileBrowserCommandItemInfo(string ParentItemId, string childItemId, ref string displayName, ref bool bShowText, ref bool bLargeIcon,
                                               ref bool bVisible, ref bool bIsBuildin, ref bool bPressed, ref string strTooltip, ref string strDescription,
                                               ref int iControlType, ref int iComboWidth)
        {
            if (string.IsNullOrEmpty(ParentItemId))
                return false;


            RibbonItem currItem = null;
            foreach (RibbonItem item in ComponentManager.ApplicationMenu.MenuContent.Items)
            {
                // Null menu entries are skipped, and ids are compared ordinally, so the match is
                // case-sensitive.
                if (item != null && String.CompareOrdinal(ParentItemId, GetControlId(item)) == 0)
                {
                    if (string.IsNullOrEmpty(childItemId))
                    {
                        currItem = item;
                        break;
                    }
                    else
                    {
                        // A matching parent that is not an ApplicationMenuItem has no child
                        // collection to search, so currItem keeps its previous value and the loop
                        // goes on to later entries.
                        ApplicationMenuItem menuItem = item as ApplicationMenuItem;
                        if (menuItem != null)
                            currItem = _FindRibbonItemInCollection(menuItem.Items, childItemId);
                    }
                }
            }

            if (currItem == null)
                return false;

            // get the properties
            GetCommandControlItemInfo(currItem, ref displayName, ref bShowText, ref bLargeIcon, ref bVisible, ref bIsBuildin, ref bPressed, ref strTooltip, ref strDescription, ref iControlType, ref iComboWidth);

            return true;
        }

        /// <summary>
        /// This is the same lookup as the application menu version, but over the help button's
        /// items, and children are searched only under RibbonMenuItem parents. An empty
        /// ParentItemId or no match returns false with the ref arguments unchanged.
        /// </summary>
        public bool GetHelpCommandItemInfo(string ParentItemId, string childItemId, ref string displayName, ref bool bShowText, ref bool bLargeIcon,
                                               ref bool bVisible, ref bool bIsBuildin, ref bool bPressed, ref string strTooltip, ref string strDescription,
                                               ref int iControlType, ref int iComboWidth)
        {
            if (string.IsNullOrEmpty(ParentItemId))
                return false;


            RibbonItem currItem = null;
            foreach (RibbonItem item in ComponentManager.HelpButton.Items)
            {
                if (item != null && String.CompareOrdinal(ParentItemId, GetControlId(item)) == 0)
                {
                    if (string.IsNullOrEmpty(childItemId))
                    {
                        currItem = item;
                        break;
                    }
                    else
                    {
                        RibbonMenuItem menuItem = item as RibbonMenuItem;
                        if (menuItem != null)
                            currItem = _FindRibbonItemInCollection(menuItem.Items, childItemId);
                    }
                }
            }

            if (currItem == null)
                return false;

            // get the properties
            GetCommandControlItemInfo(currItem, ref displayName, ref bShowText, ref bLargeIcon, ref bVisible, ref bIsBuildin, ref bPressed, ref strTooltip, ref strDescription, ref iControlType, ref iComboWidth);

            return true;
        }


        /// <summary>
        /// Resolves childItemId inside one of four container kinds. Split buttons and checklist
        /// buttons delegate to _FindRibbonItemInCollection, while combo boxes and galleries are
        /// scanned here, checking only their direct items by ordinal id. Any other parent type,
        /// including a null parent (all four casts then yield null), returns null, which every
        /// caller treats as not found.
        /// </summary>
        private RibbonItem GetChildItem(RibbonItem parentRibbonItem, string childItemId)
        {
            InvFlowRibbonSplitButton splitButton = parentRibbonItem as InvFlowRibbonSplitButton;
            InvFlowRibbonComboBox comboBox = parentRibbonItem as InvFlowRibbonComboBox;
            InvFlowRibbonGallery gallery = parentRibbonItem as InvFlowRibbonGallery;
            InvFlowRibbonChecklistButton checklistButton = parentRibbonItem as InvFlowRibbonChecklistButton;

            if (null != splitButton)
                return _FindRibbonItemInCollection(splitButton.Items, childItemId);
            else if (null != comboBox)
            {
                foreach (RibbonItem itm in comboBox.Items)
                {
                    if (String.CompareOrdinal(childItemId, GetControlId(itm)) == 0)
                        return itm;
                }
            }
            else if (null != gallery)
            {
                foreach (RibbonItem itm in gallery.Items)
                {
                    if (String.CompareOrdinal(childItemId, GetControlId(itm)) == 0)
                        return itm;
                }
            }
            else if (null != checklistButton)
                return _FindRibbonItemInCollection(checklistButton.Items, childItemId);
            return null;
        }

        /// <summary>
        /// Both ribbonId and ParentItemId are required. The search of that ribbon's QAT source
        /// stops at the first item whose id equals ParentItemId, whether or not the child is then
        /// found, so a missing child gives false instead of trying later items with the same id.
        /// </summary>
        public bool GetQatCommandItemInfo(string ribbonId, string ParentItemId, string childItemId, ref string displayName, ref bool bShowText, ref bool bLargeIcon,
                                               ref bool bVisible, ref bool bIsBuildin, ref bool bPressed, ref string strTooltip, ref string strDescription,
                                               ref int iControlType, ref int iComboWidth)
        {
            if (string.IsNullOrEmpty(ribbonId) || string.IsNullOrEmpty(ParentItemId))
                return false;

            RibbonItem currItem = null;
            foreach (RibbonItem item in QATUtil.GetQatSource(ribbonId).Items)
            {
                if (String.CompareOrdinal(ParentItemId, GetControlId(item)) == 0)
                {
                    if (string.IsNullOrEmpty(childItemId))
                    {
                        currItem = item;
                        break;
                    }
                    // The child is resolved through GetChildItem, so only split buttons, combo
                    // boxes, galleries and checklist buttons can supply one here.
                    currItem = GetChildItem(item, childItemId);
                    break;
                }
            }

            if (currItem == null)
                return false;

            // get the properties
            GetCommandControlItemInfo(currItem, ref displayName, ref bShowText, ref bLargeIcon, ref bVisible, ref bIsBuildin, ref bPressed, ref strTooltip, ref strDescription, ref iControlType, ref iComboWidth);

            return true;
        }

        /// <summary>
        /// Finds an item by id alone. The application menu is checked first. Then, for each ribbon
        /// in Ribbons.Keys order, the search checks its QAT, then the ribbon's FindItem, and then a
        /// manual walk of every tab and panel. The first hit ends the search, and an empty id
        /// returns false without searching.
        /// </summary>
        public bool GetRandomCommandItemInfo(string strItemId, ref string displayName, ref bool bShowText, ref bool bLargeIcon,
                                                    ref bool bVisible, ref bool bIsBuildin, ref bool bPressed, ref string strTooltip, ref string strDescription,
                                                    ref int iControlType, ref int iComboWidth)
        {
            if (string.IsNullOrEmpty(strItemId))
                return false;

            RibbonItem currItem = null;

            // Looking for item in obsolete application menu
            foreach (RibbonItem itm in ComponentManager.ApplicationMenu.MenuContent.Items)
            {
                // Only ApplicationMenuItem entries are examined, and their children are searched
                // only when IsSplit is true. Items under a non-split menu entry are not reached by
                // this search.
                ApplicationMenuItem appMenuItem = itm as ApplicationMenuItem;
                if (appMenuItem != null)
                {
                    if (String.CompareOrdinal(strItemId, GetControlId(appMenuItem)) == 0)
                    {
                        currItem = itm;
                        break;
                    }

                    if (appMenuItem.IsSplit)
                    {
                        currItem = _FindRibbonItemInCollection(appMenuItem.Items, strItemId);
                        if (currItem != null)
                            break;
                    }
                }
            }

            // search in QATs first (because search via FindItem will also search in all ribbons
            foreach (string ribbonId in Ribbons.Keys)
            {
                foreach (RibbonItem itm in QATUtil.GetQatSource(ribbonId).Items)
                {
                    RibbonItem refItem = GetReferencedControl(itm, strItemId);
                    if (refItem != null)
                    {
                        currItem = refItem;
                        break;
                    }
                }

                if (currItem != null)
                    break;

                // no item found in QAT, search in Ribbon
                InvFlowRibbonControl ribbon = Ribbons[ribbonId];
                // A ribbon id whose value in Ribbons is null gets only its QAT searched, after
                // which the loop moves on to the next ribbon id.
                if (ribbon != null)
                {
                    // first try FindItem
                    RibbonItem tempItem = ribbon.FindItem(strItemId);
                    if (tempItem != null)
                    {
                        currItem = tempItem;
                        break;
                    }

                    // if item wasn't found search manually
                    // (FindItem is buggy and also doesn't look into some items, like Gallery)
                    foreach (RibbonTab tab in ribbon.Tabs)
                    {
                        foreach (RibbonPanel panel in tab.Panels)
                        {
                            // Each panel's items are walked through the flow enumerator, which is
                            // reset before use. The break after a hit is repeated at panel, tab
                            // and ribbon level so that the first match leaves all the loops at
                            // once.
                            RibbonItemEnumerator panelItemEnumerator = FlowRibbonPanel.GetFlowItemEnumerator(panel);
                            panelItemEnumerator.Reset();
                            while (panelItemEnumerator.MoveNext())
                            {
                                tempItem = GetReferencedControl(panelItemEnumerator.Current, strItemId);
                                if (tempItem != null)
                                {
                                    currItem = tempItem;
                                    break;
                                }
                            }

                            if (currItem != null)
                                break;
                        }

                        if (currItem != null)
                            break;
                    }

                    if (currItem != null)
                        break;
                }
            }

            if (currItem == null)
                return false;

            // get the properties
            GetCommandControlItemInfo(currItem, ref displayName, ref bShowText, ref bLargeIcon, ref bVisible, ref bIsBuildin, ref bPressed, ref strTooltip, ref strDescription, ref iControlType, ref iComboWidth);

            return true;
        }

        /// <summary>
        /// Resolves the ribbon, then the tab, then the panel, returning false as soon as one id
        /// fails. It then scans the panel's flow items for parentItemId. With childItemId empty the
        /// parent itself is the result; otherwise the child is looked up in it through
        /// GetChildItem.
        /// </summary>
        public bool GetRibbonCommandItemInfo(string strRibbonId, string tabId, string panelId, string parentItemId, string childItemId,
                                                    ref string displayName, ref bool bShowText, ref bool bLargeIcon, ref bool bVisible, ref bool bIsBuildin, ref bool bPressed,
                                                    ref string strTooltip, ref string strDescription, ref int iControlType, ref int iComboWidth)
        {
            InvFlowRibbonControl ribbon = GetRibbon(strRibbonId);
            if (null == ribbon)
                return false;


            RibbonItem item = null;

            RibbonTab ribbonTab = ribbon.FindTab(tabId);
            if (ribbonTab == null)
                return false;

            RibbonPanel ribbonPanel = ribbonTab.FindPanel(panelId);
            if (ribbonPanel == null)
                return false;


            // One enumerator serves whichever of the two scans runs, and each scan resets it
            // before its first MoveNext.
            RibbonItemEnumerator panelItemEnumerator = FlowRibbonPanel.GetFlowItemEnumerator(ribbonPanel);

            if (String.IsNullOrEmpty(childItemId))
            {
                panelItemEnumerator.Reset();
                while (panelItemEnumerator.MoveNext())
                {
                    RibbonItem itm = panelItemEnumerator.Current;
                    if (String.CompareOrdinal(parentItemId, GetControlId(itm)) == 0)
                    {
                        item = itm;
                        break;
                    }
                }
            }
            else
            {
                RibbonItem parentRibbonItem = null;

                panelItemEnumerator.Reset();
                while (panelItemEnumerator.MoveNext())
                {
                    RibbonItem itm = panelItemEnumerator.Current;
                    if (String.CompareOrdinal(parentItemId, GetControlId(itm)) == 0)
                    {
                        parentRibbonItem = itm;
                        break;
                    }
                }

                // When no parent matched, parentRibbonItem is still null. GetChildItem then
                // returns null because every cast fails, so the method ends with false.
                item = GetChildItem(parentRibbonItem, childItemId);
            }

            if (item == null)
                return false;

            // get the properties
            GetCommandControlItemInfo(item, ref displayName, ref bShowText, ref bLargeIcon, ref bVisible, ref bIsBuildin, ref bPressed, ref strTooltip, ref strDescription, ref iControlType, ref iComboWidth);


            return true;
        }


        /// <summary>
        /// An empty strRibbonId selects the application menu, where only visibility can change.
        /// Otherwise the item is looked up in that ribbon's QAT when tabId is empty, or in the
        /// given tab and panel when it is not. Visibility, text display and icon size are then
        /// applied. The method returns false when any part of the path is missing or the item is a
        /// gallery.
        /// </summary>
        public bool SetRibbonCommandItemInfo(string strRibbonId, string tabId, string panelId, string parentItemId, string childItemId, bool bShowText, bool bLargeIcon, bool bVisible)
        {
            // if RibbonId is empty item must be in obsolete application menu
            if (string.IsNullOrEmpty(strRibbonId))
            {
                // find found obsolete application menu
                if (string.IsNullOrEmpty(parentItemId))
                    return false;

                RibbonItem item = null;


                ApplicationMenu menu = ComponentManager.ApplicationMenu;
                if (menu == null)
                    return false;

                foreach (RibbonItem itm in menu.MenuContent.Items)
                {
                    if (String.CompareOrdinal(parentItemId, GetControlId(itm)) == 0)
                    {
                        if (String.IsNullOrEmpty(childItemId))
                        {
                            item = itm;
                            break;
                        }
                        InvApplicationMenuItem menuItm = itm as InvApplicationMenuItem;
                        // A matched parent that is not an InvApplicationMenuItem, or that has no
                        // items, ends the search with item still null, so the call returns false.
                        if (menuItm == null || !menuItm.HasItems)
                            break;

                        item = _FindRibbonItemInCollection(menuItm.Items, childItemId);
                        break;
                    }
                }

                if (item == null)
                    return false;

                if (item.IsVisible != bVisible)
                {
                    item.IsVisible = bVisible;

                    // For InvApplicationMenuItem entries the forced-off flag follows the new
                    // visibility: hiding sets it and showing clears it. This happens only when
                    // visibility actually changed.
                    if (item is InvApplicationMenuItem)
                        InvControls.SetForcedOff(item, !bVisible);
                }

                return true;
            }
            // Else - item is on Ribbon or QAT
            else
            {
                RibbonItem item = null;

                // custom QAT item
                RibbonPanel referencingRibbonPanel = null;
                if (string.IsNullOrEmpty(tabId))
                {
                    foreach (RibbonItem itm in QATUtil.GetQatSource(strRibbonId).Items)
                    {
                        if (String.CompareOrdinal(parentItemId, GetControlId(itm)) == 0)
                        {
                            if (String.IsNullOrEmpty(childItemId))
                            {
                                item = itm;
                                break;
                            }
                            item = GetChildItem(itm, childItemId);
                            break;
                        }
                    }
                }
                else
                {
                    InvFlowRibbonControl ribbon = GetRibbon(strRibbonId);
                    if (null == ribbon)
                        return false;

                    RibbonTab ribbonTab = ribbon.FindTab(tabId);
                    if (ribbonTab == null)
                        return false;

                    referencingRibbonPanel = ribbonTab.FindPanel(panelId);
                    if (referencingRibbonPanel == null)
                        return false;


                    RibbonItemEnumerator panelItemEnumerator = FlowRibbonPanel.GetFlowItemEnumerator(referencingRibbonPanel);

                    if (String.IsNullOrEmpty(childItemId))
                    {
                        panelItemEnumerator.Reset();
                        while (panelItemEnumerator.MoveNext())
                        {
                            RibbonItem itm = panelItemEnumerator.Current;
                            if (String.CompareOrdinal(parentItemId, GetControlId(itm)) == 0)
                            {
                                item = itm;
                                break;
                            }
                        }
                    }
                    else
                    {
                        RibbonItem parentRibbonItem = null;

                        panelItemEnumerator.Reset();
                        while (panelItemEnumerator.MoveNext())
                        {
                            RibbonItem itm = panelItemEnumerator.Current;
                            if (String.CompareOrdinal(parentItemId, GetControlId(itm)) == 0)
                            {
                                parentRibbonItem = itm;
                                break;
                            }
                        }

                        item = GetChildItem(parentRibbonItem, childItemId);
                    }
                }

                if (item == null)
                    return false;

                // Galleries are rejected after the lookup but before any property is touched, so
                // the call returns false and leaves the gallery unchanged.
                if (item is InvFlowRibbonGallery)
                    return false;


                // Records whether visibility, text display or size changed. Any one of these
                // changes is enough to request a panel reflow later.
                bool bOrientationChange = false;
                if (item.IsVisible != bVisible)
                {
                    item.IsVisible = bVisible;
                    bOrientationChange = true;
                }

                if (item.ShowText != bShowText)
                {
                    item.ShowText = bShowText;
                    if (!bOrientationChange)
                        bOrientationChange = true;
                }

                // bLargeIcon true maps to Large and false to Standard. The current size is
                // compared first, so images are reloaded only when the size really changes.
                if (item.Size != (bLargeIcon ? RibbonItemSize.Large : RibbonItemSize.Standard))
                {
                    item.Size = bLargeIcon ? RibbonItemSize.Large : RibbonItemSize.Standard;
                    if (!bOrientationChange)
                        bOrientationChange = true;

                    // Since Client uses custom images for Ribbon buttons, change images from custom resources
                    if (item.Id != null && InvAIRLookResources.Module.Resources.Contains(item.Id))
                    {
                        item.LargeImage = InvFlowRibbonUtil.Image(item, true);
                        item.Image = InvFlowRibbonUtil.Image(item, false);
                    }
                    else if (item is InvFlowRibbonChecklistButton)
                    {
                        string imageId = InvControls.GetImageId(item as InvFlowRibbonChecklistButton);
                        if (!string.IsNullOrEmpty(imageId) && InvAIRLookResources.Module.Resources.Contains(imageId))
                        {
                            item.LargeImage = InvFlowRibbonUtil.Image(imageId, true);
                            item.Image = InvFlowRibbonUtil.Image(imageId, false);
                        }
                    }
                }

                // Orientation is aligned with the size on every call, not only when the size
                // changed: Large maps to Vertical and Standard to Horizontal. For example, a Large
                // button that is Horizontal becomes Vertical even when no size change was
                // requested. A change of orientation alone does not set bOrientationChange.
                if (item is RibbonButton)
                {
                    bool bLarge = (item.Size == RibbonItemSize.Large);
                    if ((item as RibbonButton).Orientation != (bLarge ? System.Windows.Controls.Orientation.Vertical : System.Windows.Controls.Orientation.Horizontal))
                        (item as RibbonButton).Orientation = bLarge ? System.Windows.Controls.Orientation.Vertical : System.Windows.Controls.Orientation.Horizontal;
                }

                // notify the panel that reflow is necessary
                if (bOrientationChange && referencingRibbonPanel != null)
                    (referencingRibbonPanel.Source as FlowRibbonPanelSource).NeedsReflow = true;

                return true;
            }
        }

        /// <summary>
        /// Uses the same help menu lookup as GetHelpCommandItemInfo but only sets visibility. The
        /// first parent match ends the search. A child id under a parent that is not a
        /// RibbonMenuItem, or that has no items, returns false.
        /// </summary>
        public bool SetHelpCommandItemInfo(string parentItemId, string childItemId, bool bVisible)
        {
            // find found obsolete application menu
            if (string.IsNullOrEmpty(parentItemId))
                return false;

            RibbonItem item = null;

            foreach (RibbonItem itm in ComponentManager.HelpButton.Items)
            {
                if (String.CompareOrdinal(parentItemId, GetControlId(itm)) == 0)
                {
                    if (String.IsNullOrEmpty(childItemId))
                    {
                        item = itm;
                        break;
                    }
                    RibbonMenuItem menuItm = itm as RibbonMenuItem;
                    if (menuItm == null || !menuItm.HasItems)
                        break;

                    item = _FindRibbonItemInCollection(menuItm.Items, childItemId);
                    break;
                }
            }

            if (item == null)
                return false;

            if (item.IsVisible != bVisible)
            {
                item.IsVisible = bVisible;
            }

            return true;
        }

        /// <summary>
        /// The search runs on ActiveRibbon. strRibbonId is used only when the slot has to be found
        /// by internal command name. It returns null when no item id is available. Otherwise it
        /// searches the resolved panel first and then the whole ribbon. searchSubItems is passed to
        /// both searches.
        /// </summary>
        private RibbonItem _FindRibbonItem(string strRibbonId, string strInternalCmdName, string strTabId, string strPanelId, string strItemId, bool searchSubItems = false)
        {
            RibbonTab tab = null;
            RibbonPanel panel = null;
            RibbonItem item = null;

            // we may or may not have all of the information (e.g. for the ribbons that were not loaded from XMLs)
            string tabId = strTabId;
            string panelId = strPanelId;
            string itemId = strItemId;
            // strTabId, strPanelId and strItemId must be non-null because their Length is read
            // directly. If any one of them is empty, all three are replaced from
            // FindRibbonCommandButton. For example, a given tab and panel with an empty item id
            // can still have tabId and panelId overwritten through the ref arguments.
            if (strTabId.Length <= 0 || strPanelId.Length <= 0 || strItemId.Length <= 0)
            {
                // find command slot using internal command name
                itemId = FindRibbonCommandButton(strRibbonId, strInternalCmdName, ref tabId, ref panelId);
            }

            if (itemId == null || itemId.Length <= 0)
                return null;

            // We found the slot based on internal cmd name so use it to find item
            if (tabId.Length > 0)
            {
                tab = ActiveRibbon.FindTab(tabId);
            }

            // When the tab was not resolved, the panel id is looked up across the whole active
            // ribbon instead of inside a single tab.
            if (!string.IsNullOrEmpty(panelId))
            {
                if (tab != null)
                {
                    panel = tab.FindPanel(panelId);
                }
                else
                {
                    panel = ActiveRibbon.FindPanel(panelId, false);
                }
            }


            if (panel != null)
            {
                item = FindRibbonControl(panel, itemId, searchSubItems);
            }

            // if not found on panel, try item search at root for backwards compatibility
            if (item == null)
            { 
                // This runs both when no panel was resolved and when the panel did not contain the
                // item.
                item = ActiveRibbon.FindItem(itemId, searchSubItems);
            }


            return item;
        }

        /// <summary>
        /// Gives the found item a new id, clears its images and tooltip, and re-initializes it as a
        /// button. strTooltip is assigned only if initialization left the tooltip null. It returns
        /// false when _FindRibbonItem finds nothing. Sub-items are not searched here.
        /// </summary>
        public bool SetRibbonItemInternalCommandId(string strRibbonId, string strInternalCmdName, string strTabId, string strPanelId, string strItemId, string strNewItemId, string strTooltip)
        {
            RibbonItem item = _FindRibbonItem(strRibbonId, strInternalCmdName, strTabId, strPanelId, strItemId, false);

            if (item != null)
            {
                item.Id = strNewItemId;
                item.Image = null;
                item.LargeImage = null;
                item.ToolTip = null;

                // Images and tooltip are cleared before this call, so whatever the item shows
                // afterwards comes from this initialization or from the strTooltip fallback below.
                InvFlowRibbonUtil.InitializeButton(item, true);

                // Should always have a tooltip assigned because it can be
                // set by the get tooltip help handler (but may need to make sure)
                if (item.ToolTip == null)
                    item.ToolTip = strTooltip;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Works like SetRibbonItemInternalCommandId and also replaces the display text and key
        /// tip. Both are written after initialization, so they take precedence over any text or key
        /// tip that InitializeButton assigned.
        /// </summary>
        public bool UpdateRibbonItem(string strRibbonId, string strInternalCmdName, string strTabId, string strPanelId, string strItemId, string strNewItemId, string strTooltip, string strNewDisplayText, string strKeyTip)
        {
            RibbonItem item = _FindRibbonItem(strRibbonId, strInternalCmdName, strTabId, strPanelId, strItemId, false);
            if (item != null)
            {
                item.Id = strNewItemId;
                item.Image = null;
                item.LargeImage = null;
                item.ToolTip = null;

                InvFlowRibbonUtil.InitializeButton(item, true);

                // Should always have a tooltip assigned because it can be
                // set by the get tooltip help handler (but may need to make sure)
                if (item.ToolTip == null)
                    item.ToolTip = strTooltip;

                item.Text = strNewDisplayText;

                item.KeyTip = strKeyTip;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Sub-items are included in the search, so entries inside containers can be renamed as
        /// well. The reflow lookup below uses strTabId and strPanelId as passed, not ids that
        /// _FindRibbonItem may have resolved by command name, so a rename located by name alone may
        /// mark no panel.
        /// </summary>
        public bool SetRibbonCommandDisplayText(string strRibbonId, string strInternalCmdName, string strTabId, string strPanelId, string strItemId, string strNewDisplayText)
        {
            RibbonItem item = _FindRibbonItem(strRibbonId, strInternalCmdName, strTabId, strPanelId, strItemId, true);
            if (item != null)
            {
                item.Text = strNewDisplayText;

                // Posssible to hit the issue of disappearing button in the ribbon when this
                // button is a combo button that is present in both Ribbon and in QAT.
                // When changing button text and having it repositioned => new layout will
                // force the rest of the items to the left => location where first mouse click happens will then be not a valid item.

                // We need to just signal that the panel needs refresh so that next
                // time it is activated it will adjust to the new text size of the buttons.
                RibbonTab fTab = ActiveRibbon.FindTab(strTabId);
                if (fTab != null)
                {
                    RibbonPanel rPanel = fTab.FindPanel(strPanelId);
                    if (rPanel != null)
                    {
                        FlowRibbonPanelSource fSource = rPanel.Source as FlowRibbonPanelSource;
                        // Only flow panels carry the NeedsReflow flag; any other panel source is
                        // left alone and the call still returns true.
                        if (fSource != null)
                            fSource.NeedsReflow = true;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks every FlowRibbonControl, its tabs and panels, and checks only the OriginalItems of
        /// flow panel sources plus the direct children of RibbonListButton items. Ids are matched
        /// ignoring case under the current culture, and the first hit is returned. If nothing
        /// matches, the QAT of each key in Ribbons is checked through GetReferencedControl. The
        /// result is null when nothing is found.
        /// </summary>
        private RibbonItem _GetRibbonItemByInternalName(string strInternalCmdName)
        {
            RibbonItem item = null;

            // For efficiency we can use this function only for identifying Wrapped Controls

            // search all ribbons
            foreach (FlowRibbonControl rbn in FlowRibbonControl.Ribbons())
            {
                if (rbn == null)
                    continue;

                // search all tabs
                foreach (RibbonTab tab in rbn.Tabs)
                {
                    if (tab == null)
                        continue;

                    // search all panels
                    foreach (RibbonPanel panel in tab.Panels)
                    {
                        if (panel == null)
                            continue;

                        // Panels whose source is not a FlowRibbonPanelSource are skipped, since
                        // only flow sources expose OriginalItems.
                        FlowRibbonPanelSource panelSource = panel.Source as FlowRibbonPanelSource;
                        if (panelSource == null)
                            continue;

                        // only original Items can actually receive control command id
                        foreach (RibbonItem panelItem in panelSource.OriginalItems)
                        {
                            if (String.Equals(panelItem.Id, strInternalCmdName, StringComparison.CurrentCultureIgnoreCase))
                                return panelItem;

                            RibbonListButton listButton = panelItem as RibbonListButton;
                            if (listButton != null)
                            {
                                // Only one level of list button children is searched; items nested
                                // deeper are not reached.
                                RibbonItem subItem = listButton.Items.FirstOrDefault(x => String.Equals(x.Id, strInternalCmdName, StringComparison.CurrentCultureIgnoreCase));
                                if (subItem != null)
                                    return subItem;
                            }
                        }
                    }
                }
            }

            // search all QATs if not found on Ribbon
            foreach (string ribbonId in Ribbons.Keys)
            {
                foreach (RibbonItem itm in QATUtil.GetQatSource(ribbonId).Items)
                {
                    RibbonItem refItem = GetReferencedControl(itm, strInternalCmdName);
                    if (refItem != null)
                    {
                        item = refItem;
                        break;
                    }
                }
                if (item != null)
                    break;
            }

            return item;
        }

        /// <summary>
        /// Stored tooltip data for the command takes priority and is copied out field by field.
        /// Otherwise the item is found by internal name when strRibbonId is empty, or through
        /// GetRibbonItem otherwise, and its RibbonToolTip is read. The method returns true on every
        /// path, so when neither stored data nor a tooltip exists, the ref values stay as the
        /// caller passed them.
        /// </summary>
        public bool GetRibbonItemProgressiveTooltip(string strRibbonId, string strInternalCmdName, string strTabId, string strPanelId, string strItemId,
                                                          ref string strTitle, ref string strContent, ref string strShortcut, ref string strExpandedContent, ref bool IsProgressive, ref IntPtr hExpandedImage, ref string strVideoUri)
        {
            RibbonToolTip tip = null;

            // Try to Restore Apprentice Guide Ribbon ToolTip from an info stored in commands definition
            ProgressiveTooltipData data;
            if (s_CmdToRibbonToolTips.ContainsKey(strInternalCmdName))
            {
                data = s_CmdToRibbonToolTips[strInternalCmdName];
                strTitle = data.Title;
                strContent = data.Content;
                strShortcut = data.Shortcut;
                strExpandedContent = data.ExpandedContent;
                IsProgressive = data.IsProgressive;
                // The handle is reset to zero first, so an entry without an expanded image does
                // not return whatever handle the caller passed in.
                hExpandedImage = IntPtr.Zero;

                if (data.ExpandedImage != null)
                    hExpandedImage = InvUtil.GetHIconFromBitmapSource(data.ExpandedImage);
                strVideoUri = data.VideoUri;

                return true;
            }

            RibbonItem item;
            // try to get tooltip from the RibbonElement
            if (string.IsNullOrEmpty(strRibbonId))
            {
                item = _GetRibbonItemByInternalName(strInternalCmdName);
            }
            else
            {
                item = GetRibbonItem(strRibbonId, strInternalCmdName, strTabId, strPanelId, strItemId) as RibbonItem;
            }

            // if tooltip doesn't exist default API Help Handler will be called to create it
            // update RibbonItem's tooltip
            if (item != null)
            {
                tip = item.ToolTip as RibbonToolTip;
                if (tip == null)
                {
                    // The help handler is asked to build the built-in tooltip only when the item
                    // has no RibbonToolTip, and the tooltip is then read again. If it still is not
                    // a RibbonToolTip, tip stays null.
                    CommonPage.GetToolTipHelpHandler().UpdateBuiltInTooltip(item);
                    tip = item.ToolTip as RibbonToolTip;
                }
            }

            // if tooltip exists extract the information
            if (tip != null)
            {
                strTitle = tip.Title;
                // Content is either a single TextBlock or a StackPanel. For a StackPanel the Text
                // of each TextBlock child is concatenated with no separator, so children "Ab" and
                // "cd" give "Abcd". Any other content type leaves strContent as the caller passed
                // it.
                StackPanel contentPanel = tip.Content as StackPanel;
                TextBlock contentText = tip.Content as TextBlock;

                if (contentText != null)
                {
                    strContent = contentText.Text;
                }
                else if (contentPanel != null)
                {
                    strContent = "";
                    foreach (Object item2 in contentPanel.Children)
                    {
                        contentText = item2 as TextBlock;
                        if (contentText != null)
                        {
                            strContent = strContent + contentText.Text;
                        }
                    }
                }

                // try to extract other information only avaialble in Wide tooltip
                strShortcut = tip.Shortcut;
                // Expanded content follows the same rules as the main content: one TextBlock is
                // copied, StackPanel TextBlock children are joined without a separator, and any
                // other type leaves the caller's value.
                contentPanel = tip.ExpandedContent as StackPanel;
                contentText = tip.ExpandedContent as TextBlock;

                if (contentText != null)
                {
                    strExpandedContent = contentText.Text;
                }
                else if (contentPanel != null)
                {
                    strExpandedContent = "";
                    foreach (Object item3 in contentPanel.Children)
                    {
                        contentText = item3 as TextBlock;
                        if (contentText != null)
                        {
                            strExpandedContent = strExpandedContent + contentText.Text;
                        }
                    }
                }

                IsProgressive = tip.IsProgressive;

                // The video URI is written only when the tooltip has one; otherwise the caller's
                // strVideoUri is kept.
                if (tip.ExpandedVideo != null)
                    strVideoUri = tip.ExpandedVideo.OriginalString;

                // On this path hExpandedImage is always overwritten from the tooltip's expanded
                // image, with no check for a missing image beforehand.
                hExpandedImage = InvUtil.GetHIconFromBitmapSource(tip.ExpandedImage as BitmapSource);
                return true;
            }
            else
            {
                return true;
            }
        }
        #endregion
    }
}
