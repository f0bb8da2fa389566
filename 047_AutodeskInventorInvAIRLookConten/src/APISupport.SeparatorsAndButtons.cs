/*
 * Adds separators and command buttons to four places: a ribbon's quick access toolbar, ribbon
 * panels, the application menu and the help button's menu. Each method returns false as soon as a
 * ribbon, tab, panel, parent control or anchor item it needs can't be found. A new separator is
 * named "Separator" plus one more than the separators already in its target collection, and that
 * name is returned through a ref parameter. Nested additions hand off to AddToRibbonMultiItem or
 * AddToRibbonHelpMultiItem. The WithDef and WithHelpDef variants look up an existing item, hold it
 * in s_ControlUsedForCreate only while the plain method runs, and then clear it.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;
using Autodesk.Inventor.InvAIRLookResources;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public partial class APISupport
    {
        /// <summary>
        /// Puts a separator either at the root of the quick access toolbar source for strRibbonId,
        /// or inside a list button on that toolbar whose id is strParentCmdId. strItemIdAfter and
        /// bAfter place it before or after an existing item.
        /// </summary>
        public bool AddQATSeparator(string strRibbonId, string strParentCmdId,
                                             string strItemIdAfter, bool bAfter, ref string strSeparatorName)
        {
            if (GetRibbon(strRibbonId) == null)
            {
                return false;
            }
            InvFlowRibbonSeparator oNewSep = APIObjectsCreator.CreateSeparator();
            var oQAT = QATUtil.GetQatSource(strRibbonId);
            RibbonItemCollection colItem = oQAT.Items;
            // The count starts at 1, so the name is one past the existing separators. For example,
            // with two separators already present, count becomes 3 and the name is "Separator3".
            int count = 1;
            if (string.IsNullOrEmpty(strParentCmdId))//add to root
            {

                // Only separators held directly in the toolbar's root item collection are counted
                // here.
                count = count + colItem.Where(_ => _ is RibbonSeparator).Count();
                oNewSep.Id = "Separator" + count;
                strSeparatorName = "Separator" + count;
                // If insertion fails, the method returns before UpdateCurrentQat, so the edited
                // source is not pushed back.
                if (!_InsertItemToCollection(oQAT.Items, oNewSep, strItemIdAfter, bAfter, true))
                    return false;
                // The toolbar source is edited as a separate object, so it is written back here.
                // The control branch below returns without this call.
                QATUtil.UpdateCurrentQat(strRibbonId, oQAT);
            }
            else //add to control
            {
                // The parent must be a RibbonListButton. A missing id and any other item type both
                // give false.
                RibbonListButton oButton = _FindRibbonItemInCollection(colItem, strParentCmdId) as RibbonListButton;
                if (oButton == null)
                    return false;
                // Separators are counted in the button's own items, so naming is independent of
                // the root count.
                count = count + oButton.Items.Where(_ => _ is RibbonSeparator).Count();
                oNewSep.Id = "Separator" + count;
                strSeparatorName = "Separator" + count;
                // With an anchor id the helper places the separator relative to that item. Without
                // one the separator goes at the end of the button's list.
                if (!string.IsNullOrEmpty(strItemIdAfter))
                {
                    return _InsertItemToCollection(oButton.Items, oNewSep, strItemIdAfter, bAfter, true);
                }
                else
                {
                    oButton.Items.Add(oNewSep);
                    return true;
                }
            }
            // Only the root branch reaches this line.
            return true;
        }

        /// <summary>
        /// Resolves ribbon, tab, panel and panel source in that order, returning false at the first
        /// one missing. It then adds the separator either to the panel (main part or slide-out) or
        /// into a list button or gallery found in the panel by strParentCmdId.
        /// </summary>
        public bool AddRibbonSeparator(string strRibbonId, string strTabId, string strPanelId, string strParentCmdId,
                                             string strItemIdAfter, bool bAfter, bool bIsSlideOut, ref string strSeparatorName)
        {
            FlowRibbonControl oRibbon = GetRibbon(strRibbonId);
            if (oRibbon == null)
            {
                return false;
            }
            FlowRibbonTab oTab = (FlowRibbonTab)oRibbon.FindTab(strTabId);
            if (oTab == null)
                return false;
            FlowRibbonPanel oPanel = (FlowRibbonPanel)oTab.FindPanel(strPanelId);
            if (oPanel == null)
            {
                return false;
            }

            // The panel source is what actually receives the insertion and the reflow flag.
            FlowRibbonPanelSource oPanelSource = GetRibbonPanelSource(oPanel);

            if (oPanelSource == null)
            {
                return false;
            }

            InvFlowRibbonSeparator oNewSep = APIObjectsCreator.CreateSeparator();
            int count = 1;
            RibbonItem oItemAfter = null;
            if (string.IsNullOrEmpty(strParentCmdId))//add to root
            {
                // The separators yielded by the panel's flow-item enumerator are counted to build
                // the new name. Reset is called before the first MoveNext.
                RibbonItemEnumerator iEnumerator = FlowRibbonPanel.GetFlowItemEnumerator(oPanel);
                iEnumerator.Reset();
                while (iEnumerator.MoveNext())
                {
                    if (iEnumerator.Current is RibbonSeparator)
                        count++;
                }
                oNewSep.Id = "Separator" + count;
                strSeparatorName = "Separator" + count;
                if (!string.IsNullOrEmpty(strItemIdAfter))
                {
                    // An anchor id that is given but not found in the panel fails the call instead
                    // of falling back to appending.
                    oItemAfter = FindRibbonControl(oPanel, strItemIdAfter, false);
                    if (oItemAfter == null)
                        return false;
                }

                if (oItemAfter != null)
                {
                    // The anchor must lie in the region the caller targets. An anchor in the main
                    // panel (true) is accepted only when bIsSlideOut is false, and an anchor in
                    // the slide-out (false) only when it is true. Any other pairing returns false
                    // at the else branch.
                    if (oPanelSource.IsItemInMainPanel(oItemAfter) != bIsSlideOut)
                    {
                        bool bFound = false;
                        bool bInSlideOut = false;
                        // Walks the panel's original items in order. The first RibbonPanelBreak
                        // marks the start of the slide-out, and the walk stops once the current
                        // region differs from the target. When bIsSlideOut is true and the first
                        // item is not a break, the walk stops at once.
                        foreach (RibbonItem oOriginalItem in oPanelSource.OriginalItems)
                        {
                            if (oOriginalItem is RibbonPanelBreak)
                                bInSlideOut = true;
                            if (bInSlideOut != bIsSlideOut)
                                break;
                            // Only row panels are searched. Items that are not in a row are passed
                            // over.
                            RibbonRowPanel oRowPanel = oOriginalItem as RibbonRowPanel;
                            if (oRowPanel != null && oRowPanel.Items != null)
                            {
                                foreach (RibbonItem oRowItem in oRowPanel.Items)
                                {
                                    // Once the anchor is found in a row, the search of both loops
                                    // ends. The only thing the search can cause is an early false
                                    // when inserting before the first item of a row.
                                    if (string.CompareOrdinal(GetControlId(oRowItem), strItemIdAfter) == 0)
                                    {
                                        //No separator in front of the first item of a row
                                        if (string.CompareOrdinal(GetControlId(oRowPanel.Items[0]), strItemIdAfter) == 0 && !bAfter)
                                            return false;
                                        bFound = true;
                                        break;
                                    }
                                }
                                if (bFound)
                                    break;
                            }
                        }
                        // The insertion happens whether or not the anchor turned up in a row
                        // during the walk.
                        oPanelSource.InsertItem(oNewSep, oItemAfter, bAfter);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // Without an anchor, a main-panel separator goes ahead of the slide-out when
                    // one exists so it stays in the main part. Otherwise it is simply added.
                    if (!bIsSlideOut)
                    {
                        if (oPanelSource.HasSlideout())
                            oPanelSource.InsertBeforeSlideout(oNewSep);
                        else
                            oPanelSource.AddItem(oNewSep);
                    }
                    else
                    {

                        // A slide-out separator with no anchor needs an existing slide-out. A
                        // panel without one returns false.
                        if (!oPanelSource.HasSlideout())
                            return false;
                        else
                            oPanelSource.AddItem(oNewSep);

                    }
                }
                // The panel source is flagged for reflow after every successful root insertion.
                oPanelSource.NeedsReflow = true;
                return true;
            }
            else //add to control
            {
                RibbonListButton oButton = null;
                InvFlowRibbonGallery oGallery = null;
                // Uses the first flow item whose control id equals strParentCmdId. If that item is
                // neither a list button nor a gallery, the call fails even if a later item would
                // match.
                var iEnumerator = oPanelSource.GetFlowItemEnumerator();
                iEnumerator.Reset();
                while (iEnumerator.MoveNext())
                {
                    RibbonItem oItem = iEnumerator.Current;
                    if (string.CompareOrdinal(GetControlId(oItem), strParentCmdId) == 0)
                    {
                        oButton = oItem as RibbonListButton;
                        oGallery = oItem as InvFlowRibbonGallery;
                        break;
                    }
                }
                if (oButton == null && oGallery == null)
                    return false;

                if (oButton != null)
                {
                    // Same naming rule as at the root, but counted inside the list button's items.
                    count = count + oButton.Items.Where(_ => _ is RibbonSeparator).Count();
                    oNewSep.Id = "Separator" + count;
                    strSeparatorName = "Separator" + count;
                    if (!string.IsNullOrEmpty(strItemIdAfter))
                    {
                        // Returning the insertion result directly skips the NeedsReflow assignment
                        // at the end.
                        return _InsertItemToCollection(oButton.Items, oNewSep, strItemIdAfter, bAfter, true);
                    }
                    else
                    {
                        oButton.Items.Add(oNewSep);
                    }
                }
                else
                {
                    // Gallery branch: the separator is named from the gallery's own separator
                    // count and added to its items.
                    count = count + oGallery.Items.Where(x => x is RibbonSeparator).Count();
                    oNewSep.Id = "Separator" + count;
                    strSeparatorName = "Separator" + count;
                    if (!string.IsNullOrEmpty(strItemIdAfter))
                    {
                        return _InsertItemToCollection(oGallery.Items, oNewSep, strItemIdAfter, bAfter, true);
                    }
                    else
                    {
                        oGallery.Items.Add(oNewSep);
                    }
                }
            }
            // Reached only after a separator is appended without an anchor to a list button or
            // gallery.
            oPanelSource.NeedsReflow = true;
            return true;
        }

        /// <summary>
        /// Adds a command to the application menu. At the root the internal name must be non-empty
        /// and not already present, and a new application menu item is created for it. Under a
        /// parent, the parent must exist in the menu content, and the work goes to
        /// AddToRibbonMultiItem.
        /// </summary>
        public bool AddFileBrowserCommandButton(string strParentCmdId, bool bIsBuildin,
                                                  string strItemIdAfter, bool bAfter, string strInternalCmdName, string strButtonText,
                                                  string strTooltip, string strDescription, IntPtr hImage, IntPtr hLargeImage, bool bShowText, bool bUseLargeIcon)
        {
            ApplicationMenu oAppMenu = ComponentManager.ApplicationMenu;
            InvApplicationMenuItem oMenuItem;
            if (string.IsNullOrEmpty(strParentCmdId))//add to root.
            {
                if (string.IsNullOrEmpty(strInternalCmdName))
                {
                    return false;
                }
                if (_FindRibbonItemInCollection(oAppMenu.MenuContent.Items, strInternalCmdName) != null)
                {
                    return false;
                }

                oMenuItem = APIObjectsCreator.CreateApplicationMenuItem(strInternalCmdName);
                // Root menu items get true for both trailing flags, whatever bShowText and
                // bUseLargeIcon hold.
                if (!SetRibbonItemCommonProperties(oMenuItem, strInternalCmdName, bIsBuildin, strButtonText,
                                                    strTooltip, strDescription, hImage, hLargeImage, true, true))
                {
                    return false;
                }
                // Here the insertion result is the method's result. The last argument is false,
                // unlike the separator calls.
                return _InsertItemToCollection(oAppMenu.MenuContent.Items, oMenuItem as RibbonItem, strItemIdAfter, bAfter, false);
            }

            RibbonItem oPosItem = _FindRibbonItemInCollection(oAppMenu.MenuContent.Items, strParentCmdId);
            if (oPosItem == null)
            {
                return false;
            }
            // The parent's item type code tells AddToRibbonMultiItem what kind of container it is
            // extending. Empty ribbon, tab and panel ids go with it because the parent lives in
            // the application menu.
            int oPosItemType = GetRibbonCommandItemType(oPosItem);

            //Get the index and collection of the existing parent item
            return AddToRibbonMultiItem(string.Empty, string.Empty, string.Empty, strParentCmdId, oPosItemType, bIsBuildin, strItemIdAfter, bAfter,
                                        strInternalCmdName, strButtonText, strTooltip, strDescription, hImage, hLargeImage,
                                        bShowText, bUseLargeIcon);
        }

        public bool AddFileBrowserCommandButtonWithDef( string strParentCmdId, bool bIsBuildin,
                                            string strItemIdAfter, bool bAfter, string strInternalCmdName, 
                                             string sRibbonForDef, string sTabForDef, string sPanelForDef, string sParentCmdForDef,
                                             bool bShowText, bool bUseLargeIcon)
        {
            // The definition item is looked up by ribbon, tab, panel, parent command and internal
            // name. If it is not found, nothing is added.
            RibbonItem oDefItem = GetRibbonCommandItem(sRibbonForDef, sTabForDef,
                                sPanelForDef, sParentCmdForDef, strInternalCmdName);
            if (oDefItem == null)
                return false;

            // s_ControlUsedForCreate holds the definition item only for the span of the inner
            // call, which gets empty text and zero image handles. It is cleared afterwards, so
            // calls of this kind must not overlap.
            s_ControlUsedForCreate = oDefItem;
            string strDummy = string.Empty;
            bool bRet = AddFileBrowserCommandButton(strParentCmdId, bIsBuildin, strItemIdAfter, bAfter,
                                                    strInternalCmdName, strDummy, strDummy, strDummy,
                                                    IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon);
            s_ControlUsedForCreate = null;
            return bRet;
        }

        public bool AddFileBrowserCommandButtonWithHelpDef(  string strParentCmdId, bool bIsBuildin,
                                            string strItemIdAfter, bool bAfter, string strInternalCmdName,
                                            string sParentCmdForDef,
                                            bool bShowText, bool bUseLargeIcon)
        {
            // Same flow as AddFileBrowserCommandButtonWithDef, but the definition item is taken
            // from the help menu through GetHelpCommandItem.
            RibbonItem oDefItem = GetHelpCommandItem(sParentCmdForDef, strInternalCmdName);
            if (oDefItem == null)
                return false;

            s_ControlUsedForCreate = oDefItem;
            string strDummy = string.Empty;
            bool bRet = AddFileBrowserCommandButton(strParentCmdId, bIsBuildin, strItemIdAfter, bAfter,
                                                    strInternalCmdName, strDummy, strDummy, strDummy,
                                                    IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon);
            // Cleared so that later calls without a definition don't see this item.
            s_ControlUsedForCreate = null;
            return bRet;
        }

        //
        // Help menu buttons
        //
        public bool AddHelpCommandButton(string strParentCmdId, bool bIsBuildin,
                                                  string strItemIdAfter, bool bAfter, string strInternalCmdName, string strButtonText,
                                                  string strTooltip, string strDescription, IntPtr hImage, IntPtr hLargeImage, bool bShowText, bool bUseLargeIcon)
        {
            // The help button's items are the root collection. Duplicate and empty-name checks
            // apply only to root additions.
            var oHelpButton = ComponentManager.HelpButton;
            RibbonItemCollection colItem = oHelpButton.Items;
            if (string.IsNullOrEmpty(strParentCmdId))//add to root
            {
                if (string.IsNullOrEmpty(strInternalCmdName))
                {
                    return false;
                }
                if (_FindRibbonItemInCollection(colItem, strInternalCmdName) != null)
                {
                    return false;
                }
                InvFlowRibbonMenuItem oButtonItem = APIObjectsCreator.CreateFlowMenuItem(strInternalCmdName);
                // Help root items get true for showing text and false for the large icon, whatever
                // the caller passed.
                if (!SetRibbonItemCommonProperties(oButtonItem, strInternalCmdName, bIsBuildin, strButtonText,
                                                     strTooltip, strDescription, hImage, hLargeImage, true, false))
                {
                    return false;
                }
                // The item is placed relative to strItemIdAfter when given, and the root path then
                // returns true at the end of the method.
                _InsertItemToCollection(colItem, oButtonItem, strItemIdAfter, bAfter, false);
                
            }
            else //add to control
            {
                // The parent is checked here, but only its id is passed on.
                // AddToRibbonHelpMultiItem locates it again itself.
                RibbonItem oItem = _FindRibbonItemInCollection(colItem, strParentCmdId);
                if (oItem == null)
                {
                    return false;
                }

                return AddToRibbonHelpMultiItem(strParentCmdId, bIsBuildin, strItemIdAfter, bAfter, strInternalCmdName,
                                            strButtonText, strTooltip, strDescription,
                                             hImage, hLargeImage, bShowText, bUseLargeIcon);
            }
            return true;
        }

        public bool AddHelpCommandButtonWithDef( string strParentCmdId, bool bIsBuildin,
                                            string strItemIdAfter, bool bAfter, string strInternalCmdName, 
                                             string sRibbonForDef, string sTabForDef, string sPanelForDef, string sParentCmdForDef,
                                             bool bShowText, bool bUseLargeIcon)
        {
            // The definition comes from a ribbon location, even though the button is added to the
            // help menu.
            RibbonItem oDefItem = GetRibbonCommandItem(sRibbonForDef, sTabForDef,
                                sPanelForDef, sParentCmdForDef, strInternalCmdName);
            if (oDefItem == null)
                return false;

            // As with the other definition variants, the field is set around the inner call and
            // reset to null once it returns.
            s_ControlUsedForCreate = oDefItem;
            string strDummy = string.Empty;
            bool bRet = AddHelpCommandButton(strParentCmdId, bIsBuildin, strItemIdAfter, bAfter,
                                                    strInternalCmdName, strDummy, strDummy, strDummy,
                                                    IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon);
            s_ControlUsedForCreate = null;
            return bRet;
        }

        public bool AddHelpCommandButtonWithHelpDef(  string strParentCmdId, bool bIsBuildin,
                                            string strItemIdAfter, bool bAfter, string strInternalCmdName,
                                            string sParentCmdForDef,
                                            bool bShowText, bool bUseLargeIcon)
        {
            // The help-menu definition is looked up under sParentCmdForDef, then the plain
            // help-menu addition runs with empty text and no images.
            RibbonItem oDefItem = GetHelpCommandItem(sParentCmdForDef, strInternalCmdName);
            if (oDefItem == null)
                return false;

            s_ControlUsedForCreate = oDefItem;
            string strDummy = string.Empty;
            bool bRet = AddHelpCommandButton(strParentCmdId, bIsBuildin, strItemIdAfter, bAfter,
                                                    strInternalCmdName, strDummy, strDummy, strDummy,
                                                    IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon);
            s_ControlUsedForCreate = null;
            return bRet;
        }

        public bool AddQATCommandButton(string strRibbonId, string strParentCmdId, int itemType, bool bIsBuildin,
                                                  string strItemIdAfter, bool bAfter, string strInternalCmdName, string strButtonText,
                                                  string strTooltip, string strDescription, IntPtr hImage, IntPtr hLargeImage, bool bShowText, bool bUseLargeIcon)
        {
            // Builds a new button and applies the caller's text, tooltip, description, images and
            // display flags. It then hands the button to the overload below, which does the
            // placement.
            var oNewQATButton = APIObjectsCreator.CreateButton(strInternalCmdName); 
            if (!SetRibbonItemCommonProperties(oNewQATButton, strInternalCmdName, bIsBuildin, strButtonText,
                                                    strTooltip, strDescription, hImage, hLargeImage, bShowText, bUseLargeIcon))
            {
                return false;
            }
            return AddQATCommandButton(strRibbonId, strParentCmdId, itemType, bIsBuildin, strItemIdAfter, bAfter, strInternalCmdName, strButtonText,
                                                    strTooltip, strDescription, hImage, hLargeImage, bShowText, bUseLargeIcon, oNewQATButton);
        }

        public bool AddQATCommandButton(string strRibbonId, string strParentCmdId, int itemType, bool bIsBuildin,
                            string strItemIdAfter, bool bAfter, string strInternalCmdName, string strButtonText,
                            string strTooltip, string strDescription, IntPtr hImage, IntPtr hLargeImage, bool bShowText, bool bUseLargeIcon, RibbonItem btn)
        {
            // The ribbon must exist, although the items come from the toolbar source that QATUtil
            // holds for that ribbon id.
            if (GetRibbon(strRibbonId) == null)
            {
                return false;
            }

            var oQAT = QATUtil.GetQatSource(strRibbonId);
            
            RibbonItemCollection colItem = oQAT.Items;
            if (string.IsNullOrEmpty(strParentCmdId))//add to root
            {
                //Make sure the new button doesn't already exist.
                if (_FindRibbonItemInCollection(colItem, strInternalCmdName) != null)
                {
                    return false;
                }

                // Command items are copied through CopyFrom into a new InvFlowRibbonButton with
                // MinWidth 0. The object inserted into the toolbar is then that new button, not
                // the item passed in. The definition variants pass their looked-up ribbon item
                // here.
                if (btn is InvFlowRibbonCommandItem)
                {
                    RibbonItem nb = new InvFlowRibbonButton();
                    nb.CopyFrom(btn);
                    nb.MinWidth = 0;
                    btn = nb;
                }
                var oPosItemIndex = 0;
                var oQATIndex = 0;
                RibbonItem oNewQATPosItem = null;
                RibbonItem oQATPosItem = null;
                // The anchor is searched separately in Items and in CustomizeVisibilityItems
                // because its index can differ between the two lists. For example, anchor index 2
                // in Items and 5 in the visibility list with bAfter true inserts at 3 and at 6.
                if (!string.IsNullOrEmpty(strItemIdAfter))
                {
                    oNewQATPosItem = _FindRibbonItemInCollection(colItem, strItemIdAfter, ref oPosItemIndex);
                    oQATPosItem = _FindRibbonItemInCollection(oQAT.CustomizeVisibilityItems, strItemIdAfter, ref oQATIndex);
                }
                // If the anchor is missing from Items, the button is appended to both lists. If it
                // is in Items but not in the visibility list, the button is appended only to that
                // list.
                if (oNewQATPosItem != null)
                {
                    oQAT.Items.Insert(bAfter ? oPosItemIndex + 1 : oPosItemIndex, btn);
                    if (oQATPosItem != null)
                    {
                        oQAT.CustomizeVisibilityItems.Insert(bAfter ? oQATIndex + 1 : oQATIndex, btn);
                    }
                    else
                    {
                        oQAT.CustomizeVisibilityItems.Add(btn);
                    }
                }
                else
                {
                    oQAT.Items.Add(btn);
                    oQAT.CustomizeVisibilityItems.Add(btn);
                }
                // Writes the edited toolbar source back for the ribbon, as the separator code
                // does.
                QATUtil.UpdateCurrentQat(strRibbonId, oQAT);
            }
            else //add to control
            {
                RibbonItem oPosItem = _FindRibbonItemInCollection(colItem, strParentCmdId);
                if (oPosItem == null)
                {
                    return false;
                }
                // Nested additions use the parent's own type code, not itemType, and go through
                // AddToRibbonMultiItem with this ribbon id.
                var oPosType = GetRibbonCommandItemType(oPosItem);
                return AddToRibbonMultiItem(strRibbonId, string.Empty, string.Empty, strParentCmdId, oPosType, 
                    bIsBuildin, strItemIdAfter, bAfter, strInternalCmdName, strButtonText,
                                                    strTooltip, strDescription, hImage, hLargeImage, bShowText, bUseLargeIcon);
            }
            return true;
        }

        public bool AddQATCommandButtonWithDef(string strRibbonId, string strParentCmdId, int itemType, bool bIsBuildin,
                                            string strItemIdAfter, bool bAfter, string strInternalCmdName, 
                                            string sRibbonForDef, string sTabForDef, string sPanelForDef, string sParentCmdForDef,
                                            bool bShowText, bool bUseLargeIcon)
        {
            // The ribbon item found here becomes both the definition in s_ControlUsedForCreate and
            // the btn argument. The overload above then copies it into a new button when it is a
            // command item.
            RibbonItem oDefItem = GetRibbonCommandItem(sRibbonForDef, sTabForDef,
                                sPanelForDef, sParentCmdForDef, strInternalCmdName);
            if (oDefItem == null)
                return false;

            s_ControlUsedForCreate = oDefItem;
            string strDummy = string.Empty;
            bool bRet = AddQATCommandButton(strRibbonId, strParentCmdId, itemType, bIsBuildin, strItemIdAfter, bAfter,
                                                    strInternalCmdName, strDummy, strDummy, strDummy,
                                                    IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon, oDefItem);
            s_ControlUsedForCreate = null;
            return bRet;
        }

        public bool AddQATCommandButtonWithHelpDef(  string strRibbonId, string strParentCmdId, int itemType, bool bIsBuildin,
                                            string strItemIdAfter, bool bAfter, string strInternalCmdName,
                                            string sParentCmdForDef,
                                            bool bShowText, bool bUseLargeIcon)
        {
            // Same as the ribbon-definition variant, except the definition is found in the help
            // menu. It is passed both as the shared definition and as btn.
            RibbonItem oDefItem = GetHelpCommandItem(sParentCmdForDef, strInternalCmdName);
            if (oDefItem == null)
                return false;

            s_ControlUsedForCreate = oDefItem;
            string strDummy = string.Empty;
            bool bRet = AddQATCommandButton(strRibbonId, strParentCmdId, itemType, bIsBuildin, strItemIdAfter, bAfter,
                                                    strInternalCmdName, strDummy, strDummy, strDummy,
                                                    IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon, oDefItem);
            // Reset after the call so the definition doesn't leak into a later toolbar addition.
            s_ControlUsedForCreate = null;
            return bRet;
        }
    }
}
