/*
 * Reads the layout of Inventor's ribbons, quick access toolbar, application menu and help menu by
 * id path, and hands results back through ref parameters, with a bool reporting success.
 * GetRibbonItems walks ribbon, then tab, then panel, then command: each empty id stops the walk at
 * that level and lists the children found there as ids, paired index by index with integer type
 * codes. GetAllReferencedControls and GetHelpReferencedControls count the controls that refer to
 * one command name; the ribbon and toolbar cases use GetReferencedControls as a per-item visitor
 * that shares a running count, type and found flag through ref arguments.
 * GetCommandControlItemInfo and GetRibbonItemInfo copy display properties of one control, tab or
 * panel into ref outputs.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Interop;

using Autodesk.Ribbon.FlowRibbon;

using Autodesk.Inventor.InvAIRLookResources;

using Autodesk.Windows;
using Autodesk.Windows.ToolBars;


using static Autodesk.Inventor.InvAIRLookResources.InvControls;
using static Autodesk.Inventor.InvAIRLookResources.InvFlowRibbonUtil;
using static Autodesk.Inventor.InvAIRLookResources.GlobalCommandHandler;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public partial class APISupport
    {
        /// <summary>
        /// Returns false when the ribbon, tab, panel or command cannot be resolved. Each successful
        /// branch replaces both arrays with new ones of equal length, where arrTypes[i] is the type
        /// code for arrItems[i].
        /// </summary>
        public bool GetRibbonItems(string strRibbonId, string tabId, string panelId, string commandId, bool isSlideOut, ref string[] arrItems, ref int[] arrTypes)
        {
            // A ribbon id that does not resolve ends the query before either output array is
            // touched.
            InvFlowRibbonControl frc = GetRibbon(strRibbonId);
            if (frc == null)
                return false;

            // An empty tab id means the caller wants the ribbon's tabs listed.
            if (string.IsNullOrEmpty(tabId))
            {
                Collection<RibbonTab> theRibbonTabs = frc.Tabs;
                arrItems = new string[theRibbonTabs.Count];
                arrTypes = new int[theRibbonTabs.Count];
                int i = 0;
                foreach (RibbonTab tab in theRibbonTabs)
                {
                    // A tab with a null id is reported as an empty string, so the array never
                    // holds null.
                    arrItems[i] = tab.Id == null ? "" : tab.Id;
                    arrTypes[i++] = (int)RibbonItemType.RibbonTab;
                }
                return true;
            }
            else
            {
                RibbonTab tab = frc.FindTab(tabId);
                if (tab != null)
                {
                    // With a tab but no panel id, the tab's panels are listed, each by the id of
                    // its Source.
                    if (string.IsNullOrEmpty(panelId))
                    {
                        RibbonPanelCollection panels = tab.Panels;
                        arrItems = new string[panels.Count];
                        arrTypes = new int[panels.Count];
                        int i = 0;
                        foreach (RibbonPanel panel in panels)
                        {
                            arrItems[i] = panel.Source.Id == null ? "" : panel.Source.Id;
                            arrTypes[i++] = (int)RibbonItemType.RibbonPanel;
                        }
                        return true;
                    }
                    else
                    {
                        // A panel id that does not resolve returns false with the arrays
                        // unchanged.
                        RibbonPanel panel = tab.FindPanel(panelId);
                        if (panel == null)
                            return false;

                        // Only panels whose Source is a FlowRibbonPanelSource can be listed; with
                        // any other source the call fails.
                        FlowRibbonPanelSource synchronizer = panel.Source as FlowRibbonPanelSource;
                        if (synchronizer == null)
                            return false;
                        // The walk uses the source's OriginalItems, and filteredItems collects the
                        // entries that qualify.
                        RibbonItemCollection theItems = synchronizer.OriginalItems;
                        RibbonItemCollection filteredItems = new RibbonItemCollection();
                        // Without a command id, the panel's items are listed for either the main
                        // part or the slide-out part, as isSlideOut selects.
                        if (string.IsNullOrEmpty(commandId))
                        {
                            // The flag turns true at the first RibbonPanelBreak and stays true, so
                            // every item from the break onward, the break included, counts as
                            // slide-out. Example: for [A, B, Break, C], isSlideOut false keeps A
                            // and B, while true considers Break and C.
                            bool bIsSlideOut = false;
                            foreach (RibbonItem item in theItems)
                            {
                                if (item is RibbonPanelBreak)
                                    bIsSlideOut = true;
                                if (bIsSlideOut == isSlideOut)
                                {
                                    if (item is RibbonSeparator)
                                    {
                                        // A separator is kept unless it is a flow placeholder or
                                        // IsTrailingSeperator reports it as trailing within the
                                        // full item list.
                                        if (!FlowRibbonPanelSource.IsFlowPlaceHolder(item as RibbonSeparator) && !IsTrailingSeperator(item as RibbonSeparator, theItems))
                                            filteredItems.Add(item);
                                    }
                                    else
                                    {
                                        // A row panel is flattened, so its children are listed one
                                        // by one and the row itself is not. Separators and item
                                        // containers inside it are dropped.
                                        if (item is RibbonRowPanel)
                                        {                                            
                                            RibbonRowPanel rrp = item as RibbonRowPanel;
                                            foreach (RibbonItem rrpItem in rrp.Items)
                                            {
                                                if (!rrpItem.IsSeparator() && !(rrpItem is IInvFlowRibbonItemContainer))
                                                    filteredItems.Add(rrpItem);
                                            }
                                        }
                                        else
                                        {
                                            // Top-level flow placeholders are skipped. Other items
                                            // are kept unless they report as separators or
                                            // implement IInvFlowRibbonItemContainer.
                                            if (!(item is FlowRibbonPlaceHolder))
                                            {
                                                RibbonItem ritem = item;
                                                {
                                                    if (!ritem.IsSeparator() && !(ritem is IInvFlowRibbonItemContainer))
                                                        filteredItems.Add(ritem);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // The arrays are sized from filteredItems before the null check below,
                            // so a null entry would leave a null id and a zero type code in the
                            // last slot.
                            arrItems = new string[filteredItems.Count];
                            arrTypes = new int[filteredItems.Count];
                            int i = 0;
                            foreach (RibbonItem item in filteredItems)
                            {
                                if (item != null)
                                {
                                    // Separators and placeholders are reported by their own Id, or
                                    // an empty string when it is null, with fixed type codes.
                                    // Command items instead go through GetControlId and
                                    // GetRibbonCommandItemType.
                                    if (item is RibbonSeparator)
                                    {
                                        RibbonSeparator sep = item as RibbonSeparator;
                                        if (sep.Id != null)
                                        {
                                            arrItems[i] = sep.Id;
                                        }
                                        else
                                        {
                                            arrItems[i] = "";
                                        }
                                        arrTypes[i++] = (int)RibbonItemType.RibbonSeparator;

                                    }
                                    else if (item is FlowRibbonPlaceHolder)
                                    {
                                        FlowRibbonPlaceHolder fph = item as FlowRibbonPlaceHolder;
                                        if (fph.Id != null)
                                        {
                                            arrItems[i] = fph.Id;
                                        }
                                        else
                                        {
                                            arrItems[i] = "";
                                        }
                                        arrTypes[i++] = (int)RibbonItemType.RibbonPlaceHolder;
                                    }
                                    else if (!item.IsSeparator() && !(item is IInvFlowRibbonItemContainer))//excluding those contained items
                                    {                                        
                                        RibbonItem ribbonItem = item;
                                        arrItems[i] = GetControlId(ribbonItem);
                                        arrTypes[i++] = GetRibbonCommandItemType(ribbonItem);
                                    }
                                }
                            }
                            return true;
                        }
                        else
                        {
                            // With a command id, the selected part of the panel is searched, and
                            // the first control whose GetControlId equals the id exactly (ordinal
                            // comparison) has its children listed by GetChildItems. That call's
                            // result becomes this method's result.
                            bool bIsSlideOut = false;
                            foreach (RibbonItem item in theItems)
                            {
                                if (item is RibbonPanelBreak)
                                    bIsSlideOut = true;

                                if (bIsSlideOut == isSlideOut)
                                {
                                    RibbonRowPanel rrp = null;
                                    if (item is RibbonRowPanel)
                                        rrp = (RibbonRowPanel)item;
                                    // Inside a row panel, every child is compared, separators and
                                    // containers included.
                                    if (rrp != null)
                                    {
                                        foreach (RibbonItem rrpItem in rrp.Items)
                                        {
                                            if (string.CompareOrdinal(GetControlId(rrpItem), commandId) == 0)
                                                return GetChildItems(rrpItem, ref arrItems, ref arrTypes);
                                        }
                                    }
                                    else
                                    {
                                        // Top-level separators and item containers are never
                                        // matched against the command id.
                                        if (!item.IsSeparator() && !(item is IInvFlowRibbonItemContainer))
                                        {
                                            RibbonItem ribbonItem = item;
                                            if (ribbonItem == null)
                                                return false;

                                            if (string.CompareOrdinal(GetControlId(ribbonItem), commandId) == 0)
                                                return GetChildItems(ribbonItem, ref arrItems, ref arrTypes);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached when the tab is missing or no item in the chosen part matches the command
            // id.
            return false;
        }

        /// <summary>
        /// Visitor for a single item that adds any match to the caller's running iCount and records
        /// the matched control's type in iType. bFoundInSimpleButton persists across calls, so once
        /// a plain item has matched, later items in the same scan add nothing.
        /// </summary>
        private void GetReferencedControls(RibbonItem item, string strParentCommand, string strCommandName, ref int iCount, ref int iType, ref bool bFoundInSimpleButton)
        {
            if (item == null)
                return;
            InvFlowRibbonSplitButton flowSplit = item as InvFlowRibbonSplitButton;
            InvFlowRibbonGallery flowGallery = item as InvFlowRibbonGallery;
            InvFlowRibbonChecklistButton flowCheckList = item as InvFlowRibbonChecklistButton;
            // With a parent command, a match counts only when this item's control id equals the
            // parent and it is a split button, gallery or checklist. Its first child with the
            // command's control id adds one, and the remaining children are not checked.
            if (!string.IsNullOrEmpty(strParentCommand))
            {
                if (string.CompareOrdinal(GetControlId(item), strParentCommand) == 0)
                {
                    if (flowSplit != null)
                    {
                        foreach (RibbonItem theitem in flowSplit.Items)
                        {
                            if (string.CompareOrdinal(GetControlId(theitem), strCommandName) == 0)
                            {
                                iCount = iCount + 1;
                                iType = GetRibbonCommandItemType(theitem);
                                return;
                            }
                        }
                    }
                    else if (flowGallery != null)
                    {
                        foreach (RibbonItem theitem in flowGallery.Items)
                        {
                            if (string.CompareOrdinal(GetControlId(theitem), strCommandName) == 0)
                            {
                                iCount = iCount + 1;
                                iType = GetRibbonCommandItemType(theitem);
                                return;
                            }
                        }
                    }
                    else if (flowCheckList != null)
                    {
                        foreach (RibbonItem theitem in flowCheckList.Items)
                        {
                            if (string.CompareOrdinal(GetControlId(theitem), strCommandName) == 0)
                            {
                                iCount = iCount + 1;
                                iType = GetRibbonCommandItemType(theitem);
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                // Without a parent command, a split button counts only when it is not synchronized
                // with its current item. A synchronized split button ends up here and adds
                // nothing.
                if (flowSplit != null && !bFoundInSimpleButton)
                {
                    if (!flowSplit.IsSynchronizedWithCurrentItem)
                    {
                        string splitButtonId = flowSplit.Id;
                        if (splitButtonId != null)
                        {
                            // Ids known to GlobalCommandHandler are translated before the
                            // comparison, so a control registered under another id still matches
                            // the command name.
                            if (GlobalCommandHandler.ContainsCommandId(splitButtonId))
                            {
                                splitButtonId = GlobalCommandHandler.TranslateCommandId(splitButtonId);
                            }
                        }
                        if (string.CompareOrdinal(splitButtonId, strCommandName) == 0)
                        {
                            iCount = iCount + 1;
                            iType = GetRibbonCommandItemType(flowSplit);
                            return;
                        }
                    }
                }
                else if (flowCheckList != null && !bFoundInSimpleButton)
                {
                    string id = flowCheckList.Id;
                    if (id != null)
                    {
                        if (GlobalCommandHandler.ContainsCommandId(id))
                        {
                            id = GlobalCommandHandler.TranslateCommandId(id);
                        }
                    }
                    if (string.CompareOrdinal(id, strCommandName) == 0)
                    {
                        iCount = iCount + 1;
                        iType = GetRibbonCommandItemType(flowCheckList);
                        return;
                    }
                }
                else
                {
                    // Any item with an id, or any item that is not a split button, gallery or
                    // checklist, is compared as a plain item. A gallery with a null id is
                    // therefore skipped.
                    if (item.Id != null || (flowSplit == null && flowGallery == null && flowCheckList == null && string.IsNullOrEmpty(strParentCommand)))
                    {
                        if (!bFoundInSimpleButton)
                        {
                            string id = item.Id;
                            if (id != null)
                            {
                                if (GlobalCommandHandler.ContainsCommandId(id))
                                {
                                    id = GlobalCommandHandler.TranslateCommandId(id);
                                }
                            }
                            // A plain match sets bFoundInSimpleButton, which blocks all later
                            // matches. Example: an unsynchronized split button with id X gives
                            // iCount 1, a plain button X then gives 2, and a later split button X
                            // is not counted.
                            if (string.Compare(id, strCommandName) == 0)
                            {
                                iCount = iCount + 1;
                                iType = GetRibbonCommandItemType(item);
                                bFoundInSimpleButton = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts how often strCommandName is referenced under the given location, then fills both
        /// arrays with that many copies of the command name and the last type found. An empty
        /// command name returns false at once.
        /// </summary>
        public bool GetAllReferencedControls(string strRibbonId, string strTabId, string strPanelId, string strParentCommand, string strCommandName, ref string[] arrItems, ref int[] arrTypes)
        {
            if (string.IsNullOrEmpty(strCommandName))
                return false;

            // iType stays at -1 until something matches, and that value is what the failure check
            // at the end tests.
            int iCount = 0, iType = -1;
            bool bFoundInSimpleButton = false;
            // A null or empty ribbon id makes the search run over the application menu's top-level
            // items.
            if (string.IsNullOrEmpty(strRibbonId))
            {
                foreach (RibbonItem theitem in Autodesk.Windows.ComponentManager.ApplicationMenu.MenuContent.Items)
                {
                    ApplicationMenuItem appItem = theitem as ApplicationMenuItem;
                    if (appItem != null)
                    {
                        // Without a parent, a top-level item whose Id equals the command name
                        // counts once and stops the scan.
                        if (string.IsNullOrEmpty(strParentCommand))
                        {
                            if (theitem.Id != null && string.CompareOrdinal(strCommandName, theitem.Id) == 0)
                            {
                                iCount++;
                                iType = GetRibbonCommandItemType(theitem);
                                bFoundInSimpleButton = true;
                            }
                        }
                        else
                        {
                            // With a parent, every top-level item whose control id matches the
                            // parent contributes at most its first matching child. The scan does
                            // not stop, so several matching parents can each add one.
                            if (string.CompareOrdinal(GetControlId(theitem), strParentCommand) == 0)
                            {
                                foreach (RibbonItem item in appItem.Items)
                                {
                                    if (string.CompareOrdinal(strCommandName, GetControlId(item)) == 0)
                                    {
                                        iCount++;
                                        iType = GetRibbonCommandItemType(item);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (bFoundInSimpleButton)
                        break;
                }
            }
            else
            {
                // If the tab id or panel id is missing, the ribbon's quick access toolbar is
                // searched instead. The cast assumes that QATUtil.GetQatSource returns a
                // ToolBarSource.
                if (string.IsNullOrEmpty(strTabId) || string.IsNullOrEmpty(strPanelId))
                {
                    foreach (RibbonItem item in ((ToolBarSource)QATUtil.GetQatSource(strRibbonId)).Items)
                    {
                        GetReferencedControls(item, strParentCommand, strCommandName, ref iCount, ref iType, ref bFoundInSimpleButton);
                    }
                }
                else
                {
                    InvFlowRibbonControl inventorFlowRibbonControl = GetRibbon(strRibbonId);
                    if (inventorFlowRibbonControl == null)
                        return false;
                    RibbonTab tab = inventorFlowRibbonControl.FindTab(strTabId);
                    if (tab == null)
                        return false;

                    RibbonPanel panel = tab.FindPanel(strPanelId);
                    if (panel == null)
                        return false;

                    // The panel's items are visited through the flow enumerator, reset first so
                    // the walk starts from its first item.
                    RibbonItemEnumerator iterator = FlowRibbonPanel.GetFlowItemEnumerator(panel);
                    iterator.Reset();
                    while (iterator.MoveNext())
                    {
                        RibbonItem item = iterator.Current;

                        GetReferencedControls(item, strParentCommand, strCommandName, ref iCount, ref iType, ref bFoundInSimpleButton);
                    }
                }
            }
            
            // No match anywhere, so the arrays keep the caller's values.
            if (iType == -1)
                return false;
            // Every entry repeats the command name and the type from the last match. Example: two
            // matches of type 5 give ["cmd", "cmd"] and [5, 5].
            arrItems = new string[iCount];
            arrTypes = new int[iCount];
            int i = 0;
            for (; i < iCount;)
            {
                arrItems[i] = strCommandName;
                arrTypes[i++] = iType;
            }
            return true;
        }

        /// <summary>
        /// Same counting and array-filling rules as GetAllReferencedControls, applied to the items
        /// of the help button's menu.
        /// </summary>
        public bool GetHelpReferencedControls(string strParentCommand, string strCommandName, ref string[] arrItems, ref int[] arrTypes)
        {
            if (string.IsNullOrEmpty(strCommandName))
                return false;

            int iCount = 0, iType = -1;
            bool bFoundInSimpleButton = false;
            // This direct cast assumes the help button is a RibbonListButton, and it throws an
            // InvalidCastException for any other type.
            RibbonListButton helpButton = (RibbonListButton)ComponentManager.HelpButton;
            foreach (RibbonItem theitem in helpButton.Items)
            {
                RibbonMenuItem helpItem = theitem as RibbonMenuItem;
                if (helpItem != null)
                {
                    if (string.IsNullOrEmpty(strParentCommand))
                    {
                        // A top-level menu item matched by its raw Id counts once and ends the
                        // scan. Items that are not RibbonMenuItem are never compared.
                        if (theitem.Id != null && string.CompareOrdinal(strCommandName, theitem.Id) == 0)
                        {
                            iCount++;
                            iType = GetRibbonCommandItemType(theitem);
                            bFoundInSimpleButton = true;
                        }
                    }
                    else
                    {
                        // With a parent, only the first child matching the command counts for each
                        // parent item that matches by control id.
                        if (string.CompareOrdinal(GetControlId(theitem), strParentCommand) == 0)
                        {
                            foreach (RibbonItem item in helpItem.Items)
                            {
                                if (string.CompareOrdinal(strCommandName, GetControlId(item)) == 0)
                                {
                                    iCount++;
                                    iType = GetRibbonCommandItemType(item);
                                    break;
                                }
                            }
                        }
                    }
                }

                if (bFoundInSimpleButton)
                    break;
            }

            if (iType == -1)
                return false;
            arrItems = new string[iCount];
            arrTypes = new int[iCount];
            int i = 0;
            for (; i < iCount;)
            {
                arrItems[i] = strCommandName;
                arrTypes[i++] = iType;
            }
            return true;
        }

        /// <summary>
        /// Returns the item itself when it is a plain control whose raw Id equals the command name.
        /// Otherwise it looks inside list buttons and menu items through
        /// _FindRibbonItemInCollection, or scans a RibbonList's direct children by Id, and returns
        /// null when nothing matches.
        /// </summary>
        private RibbonItem GetReferencedControl(RibbonItem item, string strCommandName)
        {
            RibbonListButton listButton = item as RibbonListButton;
            RibbonList list = item as RibbonList;
            RibbonMenuItem menu = item as RibbonMenuItem;
            // The listButton check is made first, so an item that is both a list button and a menu
            // item is searched as a list button.
            if (listButton == null && list == null && menu == null && string.CompareOrdinal(item.Id, strCommandName) == 0)
                return item;
            if (listButton != null)
            {
                return _FindRibbonItemInCollection(listButton.Items, strCommandName);
            }
            else if (list != null)
            {
                foreach (RibbonItem button in list.Items)
                {
                    if (string.CompareOrdinal((button).Id, strCommandName) == 0)
                        return button;
                }
            }
            else if(menu != null)
            {
                return _FindRibbonItemInCollection(menu.Items, strCommandName);
            }
            return null;
        }

        /// <summary>
        /// Copies display properties of one control into the ref outputs. displayName, strTooltip,
        /// strDescription and iComboWidth keep the caller's values when no source is found, while
        /// the remaining outputs are always assigned for a non-null item.
        /// </summary>
        private void GetCommandControlItemInfo(RibbonItem item, ref string displayName, ref bool bShowText, ref bool bLargeIcon, ref bool bVisible, ref bool bIsBuildin,
            ref bool bPressed, ref string strTooltip, ref string strDescription, ref int iControlType, ref int iComboWidth)
        {
            if (item == null)
                return;
            // For split buttons the display name is chosen in order of precedence. When
            // synchronized, it is the current item's Name, then its Text, or, with no current
            // item, the button's own Name, its Text, and then the first child's Name or Text. When
            // not synchronized, it is the button's Name, Text, TextOverride, and then the first
            // child's Name or Text.
            if (item is InvFlowRibbonSplitButton)
            {
                InvFlowRibbonSplitButton splitButton = item as InvFlowRibbonSplitButton;
                if (splitButton.IsSynchronizedWithCurrentItem)
                {
                    if (splitButton.Current != null)
                    {
                        if (!string.IsNullOrEmpty(splitButton.Current.Name))
                            displayName = splitButton.Current.Name;
                        else if (!string.IsNullOrEmpty(splitButton.Current.Text))
                            displayName = splitButton.Current.Text;
                    }
                    else if (!string.IsNullOrEmpty(item.Name))
                        displayName = item.Name;
                    else if (!string.IsNullOrEmpty(item.Text))
                        displayName = item.Text;
                    else if (splitButton.Items.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(splitButton.Items[0].Name))
                            displayName = splitButton.Items[0].Name;
                        else if (splitButton.Items[0].Text != null)
                            displayName = splitButton.Items[0].Text;
                    }

                }
                else
                {
                    if (!string.IsNullOrEmpty(item.Name))
                        displayName = item.Name;
                    else if (string.IsNullOrEmpty(item.Text))
                    {
                        if (string.IsNullOrEmpty(item.TextOverride))
                        {
                            if (splitButton.Items.Count > 0)
                            {
                                if (!string.IsNullOrEmpty(splitButton.Items[0].Name))
                                    displayName = splitButton.Items[0].Name;
                                else if (splitButton.Items[0].Text != null)
                                    displayName = splitButton.Items[0].Text;
                            }
                        }
                        else
                            displayName = item.TextOverride;
                    }
                    else
                        displayName = item.Text;
                }
            }
            else
            {
                // For other controls the name is taken from Name, then Text. When both are empty,
                // a gallery falls back to its first item's Text, and a split application menu item
                // falls back to its TextOverride or its first item's Text.
                if (!string.IsNullOrEmpty(item.Name))
                    displayName = item.Name;
                else if (string.IsNullOrEmpty(item.Text))
                {
                    if (item is InvFlowRibbonGallery)
                    {
                        InvFlowRibbonGallery gallery = item as InvFlowRibbonGallery;
                        // The double cast assumes the gallery's first item is a RibbonCommandItem,
                        // and it throws if it is not.
                        if (gallery.Items.Count > 0 && ((RibbonItem)(RibbonCommandItem)gallery.Items[0]).Text != null)
                        {
                            displayName = ((RibbonItem)(RibbonCommandItem)gallery.Items[0]).Text;
                        }
                    }
                    else if (item is ApplicationMenuItem)
                    {
                        ApplicationMenuItem curertAppMenu = item as ApplicationMenuItem;
                        if (curertAppMenu.IsSplit)
                        {
                            if (string.IsNullOrEmpty(curertAppMenu.TextOverride))
                            {
                                if (curertAppMenu.Items.Count > 0 && curertAppMenu.Items[0].Text != null)
                                    displayName = curertAppMenu.Items[0].Text;
                            }
                            else
                                displayName = curertAppMenu.TextOverride;
                        }
                    }
                }
                else
                    displayName = item.Text;
            }

            // These three outputs are always overwritten, whatever the item type.
            bShowText = item.ShowText;
            bLargeIcon = item.Size == RibbonItemSize.Large;
            bVisible = item.IsVisible;

            if (item.ToolTip != null)
            {
                // For a RibbonToolTip the tooltip text is its Command property. Any other tooltip
                // object is reported through ToString().
                if (item.ToolTip is RibbonToolTip)
                {
                    RibbonToolTip toolTip = item.ToolTip as RibbonToolTip;
                    strTooltip = toolTip.Command;
                }
                else
                    strTooltip = item.ToolTip.ToString();
            }
            else if (item is InvFlowRibbonSplitButton)
            {
                InvFlowRibbonSplitButton splitButton = item as InvFlowRibbonSplitButton;
                if (splitButton.IsSynchronizedWithCurrentItem)
                {
                    if (splitButton.Current != null)
                    {
                        if (splitButton.Current.ToolTip != null)
                        {
                            if (splitButton.Current.ToolTip is RibbonToolTip)
                            {
                                RibbonToolTip toolTip = splitButton.Current.ToolTip as RibbonToolTip;
                                strTooltip = toolTip.Command;
                            }
                            else
                                strTooltip = splitButton.Current.ToolTip.ToString();
                        }
                    }
                    else
                    {
                        if (splitButton.Items.Count > 0 && splitButton.Items[0].ToolTip != null)
                        {
                            if (splitButton.Items[0].ToolTip is RibbonToolTip)
                            {
                                RibbonToolTip toolTip = splitButton.Items[0].ToolTip as RibbonToolTip;
                                strTooltip = toolTip.Command;
                            }
                            else
                                strTooltip = splitButton.Items[0].ToolTip.ToString();
                        }
                    }
                }
            }

            // The description follows the same pattern: the item's own value, otherwise a
            // synchronized split button's current item or first child.
            if (string.IsNullOrEmpty(item.Description))
            {
                if (item is InvFlowRibbonSplitButton)
                {
                    InvFlowRibbonSplitButton splitButton = item as InvFlowRibbonSplitButton;
                    if (splitButton.IsSynchronizedWithCurrentItem)
                    {
                        if (splitButton.Current != null)
                        {
                            if (!string.IsNullOrEmpty(splitButton.Current.Description))
                                strDescription = splitButton.Current.Description;
                        }
                        else
                        {
                            if (splitButton.Items.Count > 0 && splitButton.Items[0].Description != null)
                                strDescription = splitButton.Items[0].Description;

                        }
                    }
                }
            }
            else
                strDescription = item.Description;

            iControlType = GetRibbonCommandItemType(item);
            RibbonCommandItem theCommandItem = item as RibbonCommandItem;
            // bPressed is true only for a checkable command item that is checked, and false for
            // anything else.
            if (theCommandItem != null && theCommandItem.IsCheckable)
            {
                bPressed = theCommandItem.IsChecked;
            }
            else
                bPressed = false;
            // A control counts as built-in when GetIsAPICreated reports that it was not created
            // through the API.
            bIsBuildin = !GetIsAPICreated(item);

            InvFlowRibbonComboBox theFRCombo = item as InvFlowRibbonComboBox;
            // A negative FlowWidth leaves iComboWidth at the caller's value.
            if (theFRCombo != null && theFRCombo.FlowWidth >= 0)
            {
                iComboWidth = theFRCombo.FlowWidth;
            }
        }

        /// <summary>
        /// Reports the state of a tab, or of one of its panels when panelId is given. It returns
        /// false when the ribbon, tab or panel is not found.
        /// </summary>
        public bool GetRibbonItemInfo(string strRibbonId, string tabId, string panelId, ref bool bVisible, ref string clientId, ref string displayName, ref bool bDocked, ref bool bActive, ref bool bContextual)
        {
            InvFlowRibbonControl frc = GetRibbon(strRibbonId);
            if (frc == null)
                return false;

            // The cast assumes flow ribbon tabs: a null result passes through to the check below,
            // but a tab of another type throws.
            InvFlowRibbonTab tab = (InvFlowRibbonTab)frc.FindTab(tabId);
            if (tab == null)
                return false;

            if (string.IsNullOrEmpty(panelId))
            {
                // A tab is always reported as docked, and bContextual is set only in this branch.
                bVisible = tab.IsVisible;
                displayName = tab.Title;
                bDocked = true;
                bActive = tab.IsActive;
                clientId = GetClientId(tab);
                bContextual = tab.IsContextualTab;
            }
            else
            {
                InvFlowRibbonPanel panel = (InvFlowRibbonPanel)tab.FindPanel(panelId);
                if (panel == null)
                    return false;

                // For a panel, bActive is always false, bDocked is the inverse of IsFloating, the
                // title comes from the panel's Source, and bContextual keeps the caller's value.
                bVisible = panel.IsVisible;
                bDocked = !panel.IsFloating;
                bActive = false;
                displayName = panel.Source.Title;
                clientId = GetClientId(panel);
            }
            return true;
        }
    }
}
