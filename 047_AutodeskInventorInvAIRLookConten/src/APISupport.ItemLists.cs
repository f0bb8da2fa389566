/*
 * Reads and edits the host's ribbon, help-button menu, application menu and Quick Access Toolbar
 * on behalf of an external API, as part of APISupport. Items are matched by the id that
 * GetControlId derives and translates. GetRibbonCommandItemType classifies each item into an
 * InvRibbonControlType value, and the listing methods return these as parallel id and type arrays.
 * The help-button update methods require an API-created menu item and pass it to
 * SetRibbonItemCommonProperties. Their definition-based variants set the static
 * s_ControlUsedForCreate before that call and clear it on return. Other methods remove or reorder
 * tabs and panels, switch panel titles and the QAT position, and refresh a combo's list to report
 * its size and selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

using Autodesk.Ribbon;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Inventor.InvRibbonUIResources;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Inventor.InvAIRLookResources.Util;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public partial class APISupport 
    {
        /// <summary>
        /// Updates an item on the help button's menu. The item is found among the top-level help
        /// items by exact ordinal comparison with its translated control id. Returns false if no
        /// item matches, if it fails the checks below, or if the property update fails.
        /// </summary>
        public bool UpdateHelpDisplayedControl(string strCommandId, string strDisplayedControl, bool bIsBuildin,
            string strButtonText, string strTooltip, string strDescription, IntPtr hImage, IntPtr hLargeImage)
        {
            // find it in current ribbon list.
            FlowRibbonMenuItem ctrlButton =
                _FindRibbonItemInCollection(ComponentManager.HelpButton.Items, strCommandId) as FlowRibbonMenuItem;
            // Only a FlowRibbonMenuItem that has children and carries the API-created flag is
            // changed. Any other match, or none at all, makes the method return false, so false
            // here means "not updatable" and not only "not found".
            if (ctrlButton == null || ctrlButton.HasItems == false || !InvControls.GetIsAPICreated(ctrlButton))
                return false;

            // The two trailing flags are fixed for help items. The result of the common property
            // update is the method's result.
            if (!SetRibbonItemCommonProperties(ctrlButton, strDisplayedControl, bIsBuildin,
                strButtonText, strTooltip, strDescription, hImage, hLargeImage, true, false))
                return false;

            return true;
        }

        /// <summary>
        /// Resolves a definition item from the ribbon/tab/panel/parent-command path and the
        /// displayed control. The text and image arguments of the base update are then passed empty
        /// and zero.
        /// </summary>
        public bool UpdateHelpDisplayedControlWithDef(string strCommandId, string strDisplayedControl, bool bIsBuildin,
            string sRibbonForDef, string sTabForDef, string sPanelForDef, string sParentCmdForDef)
        {
            RibbonItem ribbonItem = GetRibbonCommandItem(sRibbonForDef, sTabForDef, sPanelForDef, sParentCmdForDef, strDisplayedControl);
            // Without a definition item nothing is touched, and s_ControlUsedForCreate is left as
            // it was.
            if (ribbonItem == null)
                return false;

            // The definition item is exposed through static state for the length of the inner
            // call. Because it is static, every APISupport call made meanwhile sees the same
            // value.
            s_ControlUsedForCreate = ribbonItem;

            // get the control.
            string strEmptyString = "";

            // find it in current ribbon list.
            bool bRet = UpdateHelpDisplayedControl(strCommandId, strDisplayedControl, bIsBuildin,
                strEmptyString, strEmptyString, strEmptyString, IntPtr.Zero, IntPtr.Zero);

            // Cleared on return so that a later update without a definition does not reuse this
            // item.
            s_ControlUsedForCreate = null;

            return bRet;
        }

        /// <summary>
        /// Same sequence as UpdateHelpDisplayedControlWithDef, but the definition item is looked up
        /// under a help-menu parent command instead of a ribbon path.
        /// </summary>
        public bool UpdateHelpDisplayedControlWithHelpDef(string strCommandId, string strDisplayedControl, bool bIsBuildin,
            string sParentCmdForDef)
        {
            RibbonItem ribbonItem = GetHelpCommandItem(sParentCmdForDef, strDisplayedControl);
            if (ribbonItem == null)
                return false;

            // Set before and cleared after the inner call, exactly as in
            // UpdateHelpDisplayedControlWithDef.
            s_ControlUsedForCreate = ribbonItem;

            // get the control.
            string strEmptyString = "";

            // find it in current ribbon list.
            bool bRet = UpdateHelpDisplayedControl(strCommandId, strDisplayedControl, bIsBuildin,
                strEmptyString, strEmptyString, strEmptyString, IntPtr.Zero, IntPtr.Zero);

            s_ControlUsedForCreate = null;

            return bRet;
        }

        // get properties of combobox exported from Prompt manager
        public bool GetRibbonComboListInfo(string strComboName, ref int iListCount, ref int iListIndex)
        {
            // The first ribbon containing a combo with this name wins. The search does not look
            // inside other ribbons once one is found.
            InvFlowRibbonComboBox pCombo = null;
            foreach (FlowRibbonControl pRibbonControl in FlowRibbonControl.Ribbons())
            {
                pCombo = pRibbonControl.FindItem(strComboName, false) as InvFlowRibbonComboBox;
                if (pCombo != null)
                {
                    break;
                }
            }
            // An unknown combo is the only case that returns false. iListCount and iListIndex are
            // then left as the caller passed them.
            if (pCombo == null)
                return false;

            // notify current user tools of updating list
            RibbonMessageHandler.NotifyRibbonComboToUpdate();

            bool bIsEnabled;
            int iCmdState;
            string strName;
            // bIsEnabled is first written as an out argument and then overwritten by the call's
            // return value. The returned bool is what gets compared with the combo's state.
            bIsEnabled = RibbonMessageHandler.IsCommandEnabled(strComboName, out bIsEnabled, out iCmdState, out strName);
            // The property is written only when it differs, so an unchanged state causes no
            // property-change work.
            if (pCombo.IsEnabled != bIsEnabled)
                pCombo.IsEnabled = bIsEnabled;

            string[] strTextList = null;
            bool bResult = true;

            // Each combo subtype has its own refresh call. Only the text list, the selected index
            // and the success flag are used afterwards; the other outputs are discarded.
            if (pCombo is InvFlowRibbonColorCombo)
            {
                bool bUpdated = false;
                string[] strTooltipList = null;
                string strTitle = null;

                bResult = RibbonMessageHandler.UpdateRibbonColorComboUI(strComboName, out bUpdated,
                     out strTextList, out strTooltipList, out iListIndex, out strTitle);
            }
            else if (pCombo is InvFlowRibbonLayerCombo)
            {
                bool bUpdated = false;
                int iStyle = 0;
                bool[] bBitmapVisibleList = null;
                Color[] oColorList = null;
                bool[] boEnabledList = null;
  
                bResult = RibbonMessageHandler.UpdateRibbonLayerComboUI(strComboName, out bUpdated,
                     out iStyle, out bBitmapVisibleList, out oColorList,
                     out strTextList, out boEnabledList, out iListIndex);
            }
            else if (pCombo is InvFlowRibbonSketchLineCombo)
            {
                bool bUpdated = false;
                int iStyle = 0;
                IntPtr[] phWndList = null;

                bResult = RibbonMessageHandler.UpdateRibbonLineComboUI(strComboName, out bUpdated,
                     ref iStyle, out strTextList, out phWndList, out iListIndex);
                // A line combo can deliver its entries in several batches. iListCount is rebuilt
                // from zero and summed over all batches for as long as iStyle stays non-zero.
                if (bUpdated)
                {
                    iListCount = 0;

                    do
                    {
                        // On the first pass the lists from UpdateRibbonLineComboUI are normally
                        // still set, so no refetch happens. On later passes both were nulled at
                        // the end of the loop, so the next batch is fetched here.
                        if (phWndList == null && strTextList == null)
                            InvFlowRibbonUtil.MessageDispatcher.UpdateRibbonLineComboUI(strComboName, out bUpdated,
                             out strTextList, out phWndList, ref iStyle, out iListIndex);

                        // The returned handles are only needed for counting, so they are released
                        // on every pass.
                        if (phWndList != null)
                        {
                            // need to delete them to avoid memory leak
                            foreach (IntPtr wndListItem in phWndList)
                            {
                                // Zero handles are skipped and are not passed to DeleteGdiObject.
                                if (wndListItem != IntPtr.Zero)
                                    InvUtil.DeleteGdiObject(wndListItem);
                            }
                        }

                        // Example: a first batch of 5 texts with iStyle 1 and a second batch of 3
                        // with iStyle 0 give iListCount 8 and end the loop.
                        if (bResult && strTextList != null)
                            iListCount += strTextList.Length;

                        // Clearing both lists makes the next pass refetch. It also keeps the final
                        // count below from replacing the accumulated total.
                        phWndList = null;
                        strTextList = null;

                    } while (iStyle != 0);
                }
            }
            else if (pCombo is InvFlowRibbonImageCombo)
            {
                bool bUpdated = false;
                int iStyle = 0;
                // A zero pointer that only receives the list output. It is not read afterwards.
                IntPtr pList = new IntPtr();
                string strTitle = null;

                bResult = RibbonMessageHandler.UpdateRibbonComboUI(strComboName, out bUpdated,
                    out iStyle, out strTextList, out pList, out iListIndex, out strTitle);
            }

            // For the other combo types the count is the length of the returned text array. If the
            // refresh failed or returned no list, iListCount keeps its previous value.
            if (bResult && strTextList != null)
                iListCount = strTextList.Length;

            // Once the combo is found the method reports success even when the subtype refresh
            // returned false.
            return true;
        }

        public bool RemoveRibbonItem(string strRibbonId, string strTabId, string strPanelId)
        {
            // The tab id is required; the panel id is optional.
            InvFlowRibbonControl ribbon = GetRibbon(strRibbonId);
            if (ribbon == null)
                return false;

            if (string.IsNullOrEmpty(strTabId))
                return false;

            RibbonTab tab = ribbon.FindTab(strTabId);
            if (tab == null)
                return false;

            // An empty panel id means the whole tab is removed, together with all its panels.
            if (string.IsNullOrEmpty(strPanelId))
            {
                // remove the tab
                ribbon.Tabs.Remove(tab);
            }
            else
            {
                RibbonPanel panel = tab.FindPanel(strPanelId);
                // A named panel that is not on the tab fails without removing anything.
                if (panel == null)
                    return false;

                tab.Panels.Remove(panel);
            }

            return true;
        }

        // repositioning the panel in a ribbon
        // bBeforeTarget == true: target panel placed before strTargetPanelName
        //               == false: target panel placed after strTargetPanelName.
        // panels must be in same tab.
        public bool RepositionRibbonPanel(string strRibbonId, string strTabId, string strPanelId, string strTargetName, bool bBeforeTarget)
        {
            // Every id is required. An empty one fails before any lookup.
            if (String.IsNullOrEmpty(strRibbonId) || String.IsNullOrEmpty(strTabId) || String.IsNullOrEmpty(strPanelId) || String.IsNullOrEmpty(strTargetName))
                return false;

            InvFlowRibbonControl ribbon = GetRibbon(strRibbonId);
            if (ribbon == null)
                return false;

            RibbonTab tab = ribbon.FindTab(strTabId);
            if (tab == null)
                return false;

            RibbonPanel targetPanel = tab.FindPanel(strPanelId);
            if (targetPanel == null)
                return false;
            RibbonPanel panel = tab.FindPanel(strTargetName);
            if (panel == null)
                return false;

            // Both indices are taken before the move, in the tab's current order.
            int iTargetIndex = tab.Panels.IndexOf(targetPanel);
            int index = tab.Panels.IndexOf(panel);

            // Move takes the item out and reinserts it, so a panel moved from before the reference
            // shifts the reference one slot left. Example: with A,B,C,D, moving A(0) before C(2)
            // gives index 1, and Move(0,1) yields B,A,C,D.
            if (iTargetIndex < index)
                index = index - 1;

            // Continuing the example, "after C" moves A to index 2 and yields B,C,A,D. Moving D(3)
            // before B(1) needs no adjustment and yields A,D,B,C.
            tab.Panels.Move(iTargetIndex, bBeforeTarget ? index : index + 1);
            return true;
        }

        public bool GetShowPanelTitles(ref bool bShowTitles)
        {
            // Each orientation keeps its own title setting, and the flag for the current
            // orientation is reported.
            if (ActiveRibbon.RibbonOrientation == Orientation.Horizontal)
                bShowTitles = ActiveRibbon.ShowPanelTitleInHorizontalRibbon;
            else if (ActiveRibbon.RibbonOrientation == Orientation.Vertical)
                bShowTitles = ActiveRibbon.ShowPanelTitleInVerticalRibbon;
            else
                return false;

            return true;
        }

        /// <summary>
        /// Changes only the setting of the current orientation. The other orientation's setting is
        /// kept for when the ribbon is switched.
        /// </summary>
        public void ShowPanelTitles(bool bShowTitles)
        {
            // Writing only on a real change avoids firing the property setter needlessly.
            if (ActiveRibbon.RibbonOrientation == Orientation.Horizontal && ActiveRibbon.ShowPanelTitleInHorizontalRibbon != bShowTitles)
                ActiveRibbon.ShowPanelTitleInHorizontalRibbon = bShowTitles;

            if (ActiveRibbon.RibbonOrientation == Orientation.Vertical && ActiveRibbon.ShowPanelTitleInVerticalRibbon != bShowTitles)
                ActiveRibbon.ShowPanelTitleInVerticalRibbon = bShowTitles;
        }

        public bool GetShowQATBelowRibbon(ref bool bBelow)
        {
            // Any location other than BelowRibbon is reported as not below.
            bBelow = ComponentManager.QuickAccessToolBarLocation == QuickAccessToolBarLocation.BelowRibbon;
            return true;
        }
        
        public void ShowQATBelowRibbon(bool bBelow)
        {
            ComponentManager.QuickAccessToolBarLocation = bBelow ? QuickAccessToolBarLocation.BelowRibbon : QuickAccessToolBarLocation.AboveRibbon;
        }

        /// <summary>
        /// Maps a ribbon item to an InvRibbonControlType value by testing its runtime type in a
        /// fixed order. The first matching branch decides, and anything unmatched is CT_Unknown.
        /// </summary>
        static private int GetRibbonCommandItemType(RibbonItem item)
        {
            // Application menu items are handled first. Every path inside this block returns, so
            // they never reach the later tests.
            if (item is ApplicationMenuItem) 
            {
                ApplicationMenuItem menuItem = item as ApplicationMenuItem;
                if (menuItem.HasItems == true)
                {
                    // A split menu item is reported as a split drop-down regardless of its
                    // children.
                    if (menuItem.IsSplit)
                        return (int)InvRibbonControlType.CT_DropDownSplitButton;

                    // for backwards compatibility with DCS apps, which are checkable by having one child with IsCheckable
                    ApplicationMenuItem child = menuItem.Items[0] as ApplicationMenuItem;
                    // A non-split menu whose first child is a checkable ApplicationMenuItem counts
                    // as a choice drop-down. Checkable children further down do not affect the
                    // result.
                    if ((child != null) && child.IsCheckable)
                        return (int)InvRibbonControlType.CT_ChoiceDropDown;

                    // otherwise, vanilla drop down button
                    return (int)InvRibbonControlType.CT_DropDown;
                }
                else
                    return (int)InvRibbonControlType.CT_Button;
            }

            // For split buttons the result follows two flags. IsSplit chooses a split or a plain
            // drop-down, and IsSynchronizedWithCurrentItem adds the combo variant. Split and
            // synchronized gives CT_ComboDropDownSplitButton; neither gives CT_DropDown.
            if (item is InvFlowRibbonSplitButton)
            {
                if ((item as InvFlowRibbonSplitButton).IsSplit == true)
                {
                    if ((item as InvFlowRibbonSplitButton).IsSynchronizedWithCurrentItem == true)
                    {
                        return (int)InvRibbonControlType.CT_ComboDropDownSplitButton;
                    }
                    else
                        return (int)InvRibbonControlType.CT_DropDownSplitButton;
                }
                else
                {
                    if ((item as InvFlowRibbonSplitButton).IsSynchronizedWithCurrentItem == true)
                        return (int)InvRibbonControlType.CT_ComboDropDown;
                    else
                        return (int)InvRibbonControlType.CT_DropDown;
                }
            }
            else if (item is InvFlowRibbonMenuButton)
            {
                return (int)InvRibbonControlType.CT_MenuButton;
            }
            else if (item is InvFlowRibbonToggleButton)
            {
                return (int)InvRibbonControlType.CT_ToggleButton;
            }
            else if (item is FlowRibbonSeparator || item is RibbonSeparator)
            {
                return (int)InvRibbonControlType.CT_Separator;
            }
            else if (item is FlowRibbonGallery)
            {
                return (int)InvRibbonControlType.CT_Gallery;
            }
            else if (item is FlowRibbonChecklistButton)
            {
                return (int)InvRibbonControlType.CT_ChoiceDropDown;
            }
            else if (item is InvFlowRibbonComboBox || item is FlowRibbonCombo)
            {
                return (int)InvRibbonControlType.CT_Combo;
            }
            else if (item is RibbonMenuItem)
            {
                RibbonMenuItem menuItem = item as RibbonMenuItem;
                // A menu item with children is a drop-down, and a leaf menu item is a plain
                // button.
                if (menuItem.HasItems == true)
                {
                    return (int)InvRibbonControlType.CT_DropDown;
                }
                else
                    return (int)InvRibbonControlType.CT_Button;
            }
            else if (item is InvFlowRibbonButton || item is InvFlowRibbonCommandItem || item is FlowRibbonButton || 
                item is ToolBarHistoryButton || item is RibbonButton)
            {
                // Within the button family, an unloaded QAT command takes precedence. Next, an id
                // beginning with "macro:" marks a macro; everything else is a plain button.
                if (item is QAT_UnloadedCommand)
                    return (int)InvRibbonControlType.CT_UnloadedCommand;
                else if (item.Id.StartsWith("macro:"))
                    return (int)InvRibbonControlType.CT_Macro;

                return (int)InvRibbonControlType.CT_Button;
            }

            return (int)InvRibbonControlType.CT_Unknown;
        }

        /// <summary>
        /// Derives the id used to match and report an item. The type-specific rules fall back to
        /// display text when there is no id. A result found in the global command table is returned
        /// in its translated form, and anything else comes back as is; an empty string means no id.
        /// </summary>
        static private string GetControlId(RibbonItem item)
        {
            string strControlId = "";
            InvFlowRibbonSplitButton ribbonSplitButton = item as InvFlowRibbonSplitButton;
            if (ribbonSplitButton != null)
            {
                // A split button without its own id borrows one. Synchronized (combo) types use
                // their first child's Id, then that child's Text, and use their own Text only when
                // they have no children. A plain drop-down uses its own Text.
                if (string.IsNullOrEmpty(ribbonSplitButton.Id))
                {
                    // for a split button
                    int iType = GetRibbonCommandItemType(item);
                    // Split drop-down types that are not synchronized fall through both branches
                    // and end up with an empty id.
                    if (iType == (int)InvRibbonControlType.CT_ComboDropDownSplitButton ||
                        iType == (int)InvRibbonControlType.CT_ComboDropDown)
                    {
                        if (ribbonSplitButton.Items.Count > 0)
                        {
                            if (!String.IsNullOrEmpty(ribbonSplitButton.Items[0].Id))
                                strControlId = ribbonSplitButton.Items[0].Id;
                            else if (!string.IsNullOrEmpty(ribbonSplitButton.Items[0].Text))
                                strControlId = ribbonSplitButton.Items[0].Text;
                        }
                        else if (!string.IsNullOrEmpty(ribbonSplitButton.Text))
                            strControlId = ribbonSplitButton.Text;
                    }
                    else if (iType == (int)InvRibbonControlType.CT_DropDown)
                    {
                        if (!string.IsNullOrEmpty(ribbonSplitButton.Text))
                            strControlId = ribbonSplitButton.Text;
                    }
                }
                else
                    strControlId = ribbonSplitButton.Id;
            }
            else if (item is InvFlowRibbonChecklistButton)
            {
                // Checklist buttons are identified by their image id rather than by Id or Text.
                strControlId = InvControls.GetImageId(item as InvFlowRibbonChecklistButton);
            }
            else if (item is InvFlowRibbonGallery)
            {
                InvFlowRibbonGallery pGallery = item as InvFlowRibbonGallery;
                // A gallery without its own id is identified by its first item's Id, which is read
                // as a RibbonCommandItem.
                if (!string.IsNullOrEmpty(pGallery.Id))
                    strControlId = pGallery.Id;
                else if (pGallery.Items.Count > 0)
                    strControlId = (pGallery.Items[0] as RibbonCommandItem).Id;
            }
            else if (item is InvFlowRibbonComboBox)
            {
                InvFlowRibbonComboBox pCombo = item as InvFlowRibbonComboBox;
                if (!string.IsNullOrEmpty(pCombo.Id))
                    strControlId = pCombo.Id;
                else if (!string.IsNullOrEmpty(pCombo.Text))
                    strControlId = pCombo.Text;
            }
            else if (item is RibbonMenuItem)
            {
                RibbonMenuItem ribbonMenuItem = item as RibbonMenuItem;
                if (!string.IsNullOrEmpty(ribbonMenuItem.Id))
                    strControlId = ribbonMenuItem.Id;
                else if (!string.IsNullOrEmpty(ribbonMenuItem.Text))
                    strControlId = ribbonMenuItem.Text;
            }
            else if (!string.IsNullOrEmpty(item.Id))
            {
                strControlId = item.Id;
            }

            // Also folds a null result, for example from GetImageId, into "".
            if (String.IsNullOrEmpty(strControlId))
                return "";

            // Ids known to the global command handler are reported in translated form. Callers
            // must therefore pass translated ids when searching.
            if (GlobalCommandHandler.ContainsCommandId(strControlId))
                strControlId = GlobalCommandHandler.TranslateCommandId(strControlId);

            return strControlId;
        }

        static private RibbonItem _FindRibbonItemInCollection(RibbonItemCollection items, string itemId)
        {
            // Returns the first item whose derived id equals itemId under exact, case-sensitive
            // comparison. Returns null if there is none.
            return items.FirstOrDefault(x => string.CompareOrdinal(GetControlId(x), itemId) == 0);
        }

        /// <summary>
        /// Same search delegated to InsertHelper, which also reports a position through index.
        /// </summary>
        private static RibbonItem _FindRibbonItemInCollection(RibbonItemCollection items, string itemId, ref int index)
        {
            return InsertHelper<RibbonItem>.Find(items, itemId, ref index);
        }

        private static bool _InsertItemToCollection(ObservableCollection<object> items, RibbonItem newItem,
            string strItemIdAfter, bool bAfter, bool itemIsSeparator)
        {
           return InsertHelper<object>.Insert(items, newItem, strItemIdAfter, bAfter, itemIsSeparator);
        }

        /// <summary>
        /// Unlike the object-collection overload, this one lets callers omit the separator flag,
        /// which then defaults to false.
        /// </summary>
        private static bool _InsertItemToCollection(RibbonItemCollection items, RibbonItem newItem,
            string strItemIdAfter, bool bAfter, bool itemIsSeparator = false)
        {
            return InsertHelper<RibbonItem>.Insert(items, newItem, strItemIdAfter, bAfter, itemIsSeparator);
        }

#region QAT, application menu and help button APIs

        /// <summary>
        /// Lists the application menu. With no command id it returns the top-level separators and
        /// menu items. With a command id it returns the ApplicationMenuItem children of the
        /// matching item, provided that item has children.
        /// </summary>
        public bool GetFileBrowserItems(string commandId, ref string[] arrItems, ref int[] arrTypes)
        {
            ApplicationMenu appMenu = ComponentManager.ApplicationMenu;
            int iCount = 0;
            if (String.IsNullOrEmpty(commandId))
            {
                // Count items which could be top-level types
                iCount = appMenu.MenuContent.Items.Count(item => item is RibbonSeparator || item is ApplicationMenuItem);

                arrItems = new string[iCount];
                arrTypes = new int[iCount];
                iCount = 0;

                foreach (RibbonItem item in appMenu.MenuContent.Items)
                {
                    if (item is RibbonSeparator)
                    {
                        RibbonSeparator pSeparator = item as RibbonSeparator;
                        arrItems[iCount] = pSeparator.Id ?? "";  // since Id can be NULL
                        arrTypes[iCount] = (int)InvRibbonControlType.CT_Separator;
                        iCount++;
                    }
                    else if (item is ApplicationMenuItem)
                    {
                        ApplicationMenuItem CCMenuItem = item as ApplicationMenuItem;
                        arrItems[iCount] = GetControlId(item);
                        arrTypes[iCount] = GetRibbonCommandItemType(CCMenuItem);
                        iCount++;
                    }
                }
            }
            else
            {
                // If no item matches, the arrays are left as passed in and the method still
                // returns true.
                foreach (RibbonItem item in appMenu.MenuContent.Items)
                {
                    ApplicationMenuItem CCMenuItem = item as ApplicationMenuItem;

                    // The loop does not stop at a match. A later item with the same id and
                    // children would replace the arrays.
                    if ((CCMenuItem != null) &&
                        (string.CompareOrdinal(GetControlId(item), commandId) == 0 &&
                        CCMenuItem.HasItems == true))
                    {
                        // return its children
                        Autodesk.Windows.RibbonItemCollection items = CCMenuItem.Items;
                        // Non-menu children such as separators are excluded both from the count
                        // and from the fill loop.
                        iCount = items.Count(x => x is ApplicationMenuItem);
                        arrItems = new string[iCount];
                        arrTypes = new int[iCount];
                        iCount = 0;

                        foreach (RibbonItem eachCCMenuItem in items)
                        {
                            if (eachCCMenuItem is ApplicationMenuItem)
                            {
                                arrItems[iCount] = GetControlId(eachCCMenuItem);
                                arrTypes[iCount] = GetRibbonCommandItemType(eachCCMenuItem);
                                iCount++;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same two modes as GetFileBrowserItems, applied to the help button's items and using
        /// RibbonMenuItem in place of ApplicationMenuItem.
        /// </summary>
        public bool GetHelpItems(string commandId, ref string[] arrItems, ref int[] arrTypes)
        {
            RibbonItemCollection ribbonItems = ComponentManager.HelpButton.Items;
            int iCount = 0;

            if (String.IsNullOrEmpty(commandId))
            {
                // Count items which could be top-level types
                iCount = ribbonItems.Count(item => item is RibbonSeparator || item is RibbonMenuItem);

                arrItems = new string[iCount];
                arrTypes = new int[iCount];
                iCount = 0;

                foreach (RibbonItem item in ribbonItems)
                {
                    if (item is RibbonSeparator)
                    {
                        RibbonSeparator pSeparator = item as RibbonSeparator;
                        arrItems[iCount] = pSeparator.Id ?? "";  // since Id can be NULL
                        arrTypes[iCount] = (int)InvRibbonControlType.CT_Separator;
                        iCount++;
                    }
                    else if (item is RibbonMenuItem)
                    {
                        arrItems[iCount] = GetControlId(item);
                        arrTypes[iCount] = GetRibbonCommandItemType(item);
                        iCount++;
                    }
                }
            }
            else
            {
                foreach (RibbonItem item in ribbonItems)
                {
                    RibbonMenuItem ribbonMenuItem = item as RibbonMenuItem;

                    if ((ribbonMenuItem != null) && 
                        (string.CompareOrdinal(GetControlId(item), commandId) == 0 && 
                        ribbonMenuItem.HasItems == true))
                    {
                        // return its children
                        RibbonItemCollection children = ribbonMenuItem.Items;
                        // iCount is still 0 on the first match, so the arrays hold exactly that
                        // item's menu-item children.
                        iCount += children.OfType<RibbonMenuItem>().Count();
                        arrItems = new string[iCount];
                        arrTypes = new int[iCount];
                        iCount = 0;

                        foreach (RibbonItem child in children)
                        {
                            if (child is RibbonMenuItem)
                            {
                                arrItems[iCount] = GetControlId(child);
                                arrTypes[iCount] = GetRibbonCommandItemType(child);
                                iCount++;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Lists the direct children of a split button, combo, gallery or checklist button. Any
        /// other item returns false with the arrays untouched.
        /// </summary>
        private bool GetChildItems(RibbonItem ribbonItem, ref string[] arrItems, ref int[] arrTypes)
        {
            int iCount;

            InvFlowRibbonSplitButton ribbonSplitButton = ribbonItem as InvFlowRibbonSplitButton;
            InvFlowRibbonComboBox ribbonCombo = ribbonItem as InvFlowRibbonComboBox;
            InvFlowRibbonGallery ribbonGallery = ribbonItem as InvFlowRibbonGallery;
            InvFlowRibbonChecklistButton ribbonChecklist = ribbonItem as InvFlowRibbonChecklistButton;

            if (ribbonSplitButton != null)
            {
                iCount = ribbonSplitButton.Items.Count;
            }
            else if (ribbonCombo != null)
            {
                iCount = ribbonCombo.Items.Count;
            }
            else if (ribbonGallery != null)
            {
                iCount = ribbonGallery.Items.Count;
            }
            else if (ribbonChecklist != null)
            {
                iCount = ribbonChecklist.Items.Count;
            }
            else
            {
                return false;
            }

            // The arrays are sized by the full child count, but container children are skipped
            // below. Example: 4 children with one container fill 3 slots and leave the last slot
            // as null and 0.
            arrItems = new string[iCount];
            arrTypes = new int[iCount];
            iCount = 0;

            if (ribbonSplitButton != null)
            {
                foreach (RibbonItem item in ribbonSplitButton.Items)
                {
                    // Nested containers are not listed as entries. Their own children are not
                    // listed either.
                    if (item is IInvFlowRibbonItemContainer)
                        continue;

                    arrItems[iCount] = GetControlId(item);
                    arrTypes[iCount] = GetRibbonCommandItemType(item);
                    iCount++;
                }
            }
            else if (ribbonCombo != null)
            {
                foreach (RibbonItem item in ribbonCombo.Items)
                {
                    if (item is IInvFlowRibbonItemContainer)
                        continue;

                    arrItems[iCount] = GetControlId(item);
                    arrTypes[iCount] = GetRibbonCommandItemType(item);
                    iCount++;
                }
            }
            else if (ribbonGallery != null)
            {
                foreach (RibbonItem item in ribbonGallery.Items)
                {
                    if (item is IInvFlowRibbonItemContainer)
                        continue;

                    arrItems[iCount] = GetControlId(item);
                    arrTypes[iCount] = GetRibbonCommandItemType(item);
                    iCount++;
                }
            }
            else
            {
                foreach (RibbonItem item in ribbonChecklist.Items)
                {
                    if (item is IInvFlowRibbonItemContainer)
                        continue;

                    arrItems[iCount] = GetControlId(item);
                    arrTypes[iCount] = GetRibbonCommandItemType(item);
                    iCount++;
                }
            }
            return true;
        }

        /// <summary>
        /// Lists a QAT by ribbon id. With no command id it returns every item in order; with a
        /// command id it returns the children of the first matching item.
        /// </summary>
        public bool GetQatItems(string ribbonId, string commandId, ref string[] arrItems, ref int[] arrTypes)
        {
            if (String.IsNullOrEmpty(ribbonId))
            {
                return false;
            }

            // An unknown ribbon id yields no QAT source and fails here.
            QuickAccessToolBarSource source = QATUtil.GetQatSource(ribbonId);
            if (source == null)
            {
                return false;
            }

            RibbonItemCollection items = source.Items;
            int iCount = 0;

            if (String.IsNullOrEmpty(commandId))
            {
                // The arrays match the item count exactly, because every item is listed with no
                // type filter.
                arrItems = new string[items.Count];
                arrTypes = new int[items.Count];

                foreach (RibbonItem item in items)
                {
                    arrItems[iCount] = GetControlId(item);
                    arrTypes[iCount] = GetRibbonCommandItemType(item);

                    iCount++;
                }
            }
            else
            {
                foreach (RibbonItem item in items)
                {
                    if (string.CompareOrdinal(GetControlId(item), commandId) == 0)
                    {
                        // The result of GetChildItems is returned as is. It is false when the
                        // matched item is not a container type.
                        return GetChildItems(item, ref arrItems, ref arrTypes);
                    }
                }
            }

            // A command id that matches no item leaves the arrays unchanged and still reports
            // success.
            return true;
        }

        /// <summary>
        /// Returns true if the separator, matched by Id, is followed only by separators up to the
        /// end of the collection. Example: [Btn, S1, S2] with S1 gives true, and [S1, Btn] gives
        /// false.
        /// </summary>
        private bool IsTrailingSeperator(RibbonSeparator separator, RibbonItemCollection itemCollection)
        {
            bool bReturn = false;
            bool bIsNextSeparator = false;

            foreach (RibbonItem item in itemCollection)
            {
                // Once the separator has been seen, the first later non-separator decides false
                // and ends the scan.
                if (bIsNextSeparator == true && !(item is RibbonSeparator))
                {
                    bReturn = false;
                    break;
                }

                // Ids are compared by String.Equals, so two null ids count as equal. A separator
                // not found in the collection gives false.
                if (String.Equals(item.Id, separator.Id))
                {
                    bReturn = true;
                    bIsNextSeparator = true;
                }
            }

            return bReturn;
        }
     #endregion

    }

}
