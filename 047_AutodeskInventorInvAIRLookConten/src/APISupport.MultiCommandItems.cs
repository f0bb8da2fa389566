using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation;

using Autodesk.Windows;
using Autodesk.Ribbon.FlowRibbon;
using System.Windows.Controls;
using Autodesk.Internal.InfoCenter;
using Autodesk.Ribbon;
using Autodesk.Windows.ToolBars;
using Autodesk.Inventor.InvAIRLookResources;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public partial class APISupport
    {
        /// <summary>
        /// Add item to quick access toolbar with multi command type
        /// </summary>
        public bool AddQATMultiCommandItem(string strRibbonId, string strItemId,
            int itemType, bool bIsBuildin, string strItemIdAfter,
            bool bAfter, string strButtonText, string strTooltip,
            string strDescription, IntPtr hImage, IntPtr hLargeImage,
            bool bShowText, bool bUseLargeIcon)
        {
            // An empty ribbon id is rejected here, so the QAT path never falls back to the
            // application menu the way AddToRibbonMultiItem does.
            if (string.IsNullOrEmpty(strRibbonId))
                return false;
            InvFlowRibbonControl flowRibbon = GetRibbon(strRibbonId);
            if (flowRibbon == null)
                return false;

            // Get QAT Source
            QuickAccessToolBarSource qatSource = QATUtil.GetQatSource(strRibbonId);
            // The QAT source keeps two lists: Items holds what is shown, and
            // CustomizeVisibilityItems holds what the customize menu lists. Every new item goes
            // into both.
            RibbonItemCollection qatItems = qatSource.Items;
            // Check whether the item has existed in the QAT already.
            if (null != _FindRibbonItemInCollection(qatItems, strItemId))
                return false;

            // Checklist and split buttons both derive from RibbonListButton, so one variable can
            // hold either and later code can add sub items to it.
            RibbonListButton quicklaunch;
            // For existing items, insert to created item to QAT
            // Create the flow button and set properties 
            if (itemType == (int)RibbonCommandItemType.Checklist)
                quicklaunch = APIObjectsCreator.CreateChecklistButton(strItemId);
            else
            {
                InvFlowRibbonSplitButton button = APIObjectsCreator.CreateSplitButton(strItemId);
                // SetSplitButtonType rejects item types it cannot map, and the whole add fails
                // before anything is inserted.
                if (!SetSplitButtonType(button, itemType))
                    return false;

                quicklaunch = button as RibbonListButton;
            }

            // The as cast above can yield null, so this guard keeps a null out of the QAT
            // collections.
            if (quicklaunch == null)
                return false;


            // Common properties are set before insertion, so a failure here leaves the QAT
            // unchanged.
            if (!SetRibbonItemCommonProperties(quicklaunch, strItemId, bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage, bShowText, bUseLargeIcon))
                return false;

            // Find the item to insert before or after
            int index = 0, visibilityIndex = 0;
            RibbonItem controlItem = null;
            RibbonItem visibilityControlItem = null;
            if (!string.IsNullOrEmpty(strItemIdAfter))
            {
                // The anchor is looked up separately in each list because the two lists can order
                // items differently. An anchor found in Items but not in the visibility list still
                // places the item in Items, and the item is appended to the visibility list.
                controlItem = _FindRibbonItemInCollection(qatItems, strItemIdAfter, ref index);
                visibilityControlItem = _FindRibbonItemInCollection(qatSource.CustomizeVisibilityItems, strItemIdAfter, ref visibilityIndex);
            }

            // Insert the item in the QAT
            if (controlItem != null)
            {
                // bAfter shifts the insert by one past the anchor. For example, an anchor at index
                // 2 gives index 3 after and index 2 before.
                qatSource.Items.Insert(bAfter ? index + 1 : index, quicklaunch);
                if(visibilityControlItem != null)
                    qatSource.CustomizeVisibilityItems.Insert(bAfter ? visibilityIndex + 1 : visibilityIndex, quicklaunch);
                else
                    qatSource.CustomizeVisibilityItems.Add(quicklaunch);
            }
            else
            {
                // A missing or unknown anchor id does not fail here. The item is appended to both
                // lists instead, unlike the ribbon panel path, which rejects an unknown anchor.
                qatSource.Items.Add(quicklaunch);
                qatSource.CustomizeVisibilityItems.Add(quicklaunch);
            }

            // Update current qat, you can use the current qat to save qat
            QATUtil.UpdateCurrentQat(strRibbonId, qatSource);
            return true;
        }

        /// <summary>
        /// Add item to quick access toolbar with multi command type.  This version will use Ribbon def file to define the command item's image, tooltip, and so forth.
        /// </summary>
        public bool AddQATMultiCommandItemWithDef(string strRibbonId, string strItemId,
            int itemType, bool bIsBuildin, string strItemIdAfter,
            bool bAfter, string sRibbonForDef, string sTabForDef, string sPanelForDef, string sParentCmdForDef,
            bool bShowText, bool bUseLargeIcon)
        {
            RibbonItem controlItem = GetRibbonCommandItem(sRibbonForDef, sTabForDef, sPanelForDef, sParentCmdForDef, strItemId);
            if (controlItem == null)
                return false;

            // The static s_ControlUsedForCreate carries the definition control into the shared add
            // method, which is why empty texts and zero image handles are passed below. It must be
            // set before the call and cleared after it, or a later plain call would pick up this
            // control's properties.
            s_ControlUsedForCreate = controlItem;

            string sDefaultText = "";
            bool ret = AddQATMultiCommandItem(strRibbonId, strItemId, itemType, bIsBuildin, strItemIdAfter,
            bAfter, sDefaultText, sDefaultText, sDefaultText, IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon);

            // Cleared so the next caller without a definition file does not inherit this control.
            s_ControlUsedForCreate = null;
            return ret;
        }

        /// <summary>
        /// Add item to quick access toolbar with multi command type.  This version will use help def file to define the command item's image, tooltip, and so forth.
        /// </summary>
        public bool AddQATMultiCommandItemWithHelpDef(string strRibbonId, string strItemId,
            int itemType, bool bIsBuildin, string strItemIdAfter,
            bool bAfter, string sParentCmdForDef,
            bool bShowText, bool bUseLargeIcon)
        {
            RibbonItem controlItem = GetHelpCommandItem(sParentCmdForDef, strItemId);
            if (controlItem == null)
                return false;

            s_ControlUsedForCreate = controlItem;

            string sDefaultText = "";
            bool ret = AddQATMultiCommandItem(strRibbonId, strItemId, itemType, bIsBuildin, strItemIdAfter,
            bAfter, sDefaultText, sDefaultText, sDefaultText, IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon);

            s_ControlUsedForCreate = null;
            return ret;
        }

        /// <summary>
        /// This returns the first item whose id matches ordinally, and the match is case sensitive.
        /// With searchSubItems it also checks one level of list button children, but nothing
        /// deeper. It returns null when nothing matches.
        /// </summary>
        public static RibbonItem FindRibbonControl(RibbonPanel panel, string controlName, bool searchSubItems = false)
        {
            RibbonItemEnumerator enumerator = FlowRibbonPanel.GetFlowItemEnumerator(panel);
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                Autodesk.Windows.RibbonItem item = enumerator.Current;
                if (string.CompareOrdinal(controlName, GetControlId(item)) == 0)
                {
                    return item;
                }

                if (searchSubItems
                    && item is Autodesk.Windows.RibbonListButton listButton
                    && listButton.Items != null)
                {
                    var innerItem = listButton.Items.FirstOrDefault(x => string.CompareOrdinal(controlName, GetControlId(x)) == 0);
                    if (innerItem != null)
                    {
                        return innerItem;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Add item to ribbon with multi command type
        /// </summary>
        public bool AddRibbonMultiCommandItem(string strRibbonId, string strTabId, string strPanelId,
            string strItemId, int itemType, bool bIsBuildin, string strItemIdAfter,
            bool bAfter, string strButtonText, string strTooltip,
            string strDescription, IntPtr hImage, IntPtr hLargeImage,
            bool bShowText, bool bUseLargeIcon,
            bool bDisplayAsComboBox, long lWidth,
            bool bIsSlideOut, ref bool bExisted)
        {
            InvFlowRibbonControl flowRibbon = GetRibbon(strRibbonId);
            if (flowRibbon == null)
                return false;
            // Get the tab object and panel object, if fail then return false
            RibbonTab ribbonTab = flowRibbon.FindTab(strTabId);
            if (ribbonTab == null)
                return false;
            RibbonPanel ribbonPanel = ribbonTab.FindPanel(strPanelId);
            if (ribbonPanel == null)
                return false;

            FlowRibbonPanelSource panelSource = GetRibbonPanelSource(ribbonPanel);
            if (panelSource == null)
                return false;

            // Only top level flow items are searched, so an id that exists only inside a list
            // button counts as not present and a new control is created.
            RibbonItem control = FindRibbonControl(ribbonPanel, strItemId);

            // Handle existing items here, the dialog call this function to move the pre-defined existing
            // items between main panel and slideout panel.  This will be a drag-and-drop operation.  If
            // returned an existed item, the dialog will do the drag-and-drop operation.
            if (control != null)
            {
                // An existing item is handled only when it sits on the opposite side from the one
                // requested. IsItemInMainPanel equal to bIsSlideOut means a main panel item is
                // being asked into the slide-out, or the reverse. An item already on the requested
                // side returns false.
                if (panelSource.IsItemInMainPanel(control) == bIsSlideOut)
                {
                    RibbonItem itemAfter = null;
                    if (!string.IsNullOrEmpty(strItemIdAfter))
                    {
                        // Return failed when the item name is passed in, but not found, No matter it is before or idafter.
                        itemAfter = FindRibbonControl(ribbonPanel, strItemIdAfter);
                        // A named anchor that cannot be found fails the move, whether bAfter is
                        // set or not.
                        if (itemAfter == null)
                            return false;
                    }

                    // Move the control
                    if (itemAfter != null)
                    {
                        // Item before the one which represents slideout button can't be in main panel
                        if (panelSource.IsItemInMainPanel(itemAfter) != bIsSlideOut)
                            panelSource.InsertItem(control, itemAfter, bAfter);
                        else
                            return false;
                    }
                    else if (bIsSlideOut)
                        panelSource.MoveToSlideout(control);
                    else
                        panelSource.MoveFromSlidout(control);

                    // Set the show text and larger icon, so the dialog can reset these properties and move the exist items.
                    control.ShowText = bShowText;
                    // The size and the button orientation are kept in step: large icons stack
                    // vertically, and standard icons lay out horizontally.
                    control.Size = (bUseLargeIcon ? RibbonItemSize.Large : RibbonItemSize.Standard);
                    if (control is RibbonButton)
                        (control as RibbonButton).Orientation = bUseLargeIcon ? System.Windows.Controls.Orientation.Vertical : System.Windows.Controls.Orientation.Horizontal;

                    // Images are filled in only when missing, so images already set on the control
                    // are kept.
                    if (control.Image == null)
                        control.Image = InvFlowRibbonUtil.Image(strItemId, false);

                    // RibbonButton.LargeImage only take LargeImage, the small image size maybe 32X32.
                    if (control.LargeImage == null)
                        control.LargeImage = InvFlowRibbonUtil.Image(strItemId, true);

                    // Return result to dialog that item has existed already.
                    bExisted = true;
                }
                else    // item is not in the requested part of the panel
                {
                    return false;
                }
            }
            else	// Create new control
            {
                RibbonItem buttonCommon;
                // A gallery is a container. The command itself becomes its first child button, and
                // the gallery only gets text, a display mode and a width.
                if (itemType == (int)RibbonCommandItemType.Gallery)
                {
                    var gallery = APIObjectsCreator.CreateGallery(strItemId);

                    // Read properties from def file
                    if (s_ControlUsedForCreate != null)
                    {
                        // With a definition control in effect, the text and name come from it and
                        // strButtonText is ignored.
                        gallery.Text = s_ControlUsedForCreate.Text;
                        gallery.Name = s_ControlUsedForCreate.Name;
                    }
                    else
                        gallery.Text = strButtonText;

                    // Create child button 
                    if (bDisplayAsComboBox)
                        gallery.DisplayMode = GalleryDisplayMode.ComboBox;
                    else
                        gallery.DisplayMode = GalleryDisplayMode.Window;
                    // The width goes to a different property in each mode: FlowWidth for the combo
                    // box, and FlowWindowWidth for the drop-down window. The long is narrowed to
                    // int.
                    if (bDisplayAsComboBox)
                        gallery.FlowWidth = (int)lWidth;
                    else
                        gallery.FlowWindowWidth = (int)lWidth;

                    InvFlowRibbonButton button = APIObjectsCreator.CreateButton(strItemId);
                    if (!SetRibbonItemCommonProperties(button, strItemId, bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage, bShowText, bUseLargeIcon))
                        return false;

                    gallery.Items.Add(button);

                    buttonCommon = gallery;
                }
                else  // Create command item
                {
                    RibbonListButton quicklaunch;
                    if (itemType == (int)RibbonCommandItemType.Checklist)
                        quicklaunch = APIObjectsCreator.CreateChecklistButton(strItemId);
                    else
                    {
                        InvFlowRibbonSplitButton buttonSplit = APIObjectsCreator.CreateSplitButton(strItemId);
                        if (!SetSplitButtonType(buttonSplit, itemType))
                            return false;

                        quicklaunch = buttonSplit;
                    }

                    // Any failure returns before panelSource is touched, so the panel is left
                    // unchanged.
                    if (!SetRibbonItemCommonProperties(quicklaunch, strItemId, bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage, bShowText, bUseLargeIcon))
                        return false;

                    buttonCommon = quicklaunch;
                }

                // Find after control and insert the control
                RibbonItem controlItem = null;
                if (!string.IsNullOrEmpty(strItemIdAfter))
                {
                    controlItem = FindRibbonControl(ribbonPanel, strItemIdAfter);
                    if (controlItem == null)
                        return false;
                }

                if (controlItem != null)
                    panelSource.InsertItem(buttonCommon, controlItem, bAfter);
                else
                {
                    // Main panel items are placed before the slide-out marker, so they do not end
                    // up in the slide-out.
                    if (!bIsSlideOut)
                    {
                        if (panelSource.HasSlideout())
                            panelSource.InsertBeforeSlideout(buttonCommon);
                        else
                            panelSource.AddItem(buttonCommon);
                    }
                    else
                    {
                        // The slide-out is created on first use. AddItem then appends after it,
                        // which puts the item in the slide-out.
                        if (!panelSource.HasSlideout())
                            panelSource.AddSlideout();
                        panelSource.AddItem(buttonCommon);
                    }
                }
            }

            // This will cause a reflow for the panel to make sure the new item is drawn correctly
            panelSource.NeedsReflow = true;
            // bExisted is set only on the move path. Callers should initialise it, because a new
            // control leaves it untouched.
            return true;
        }

        /// <summary>
        /// Add item to ribbon with multi command type.  This version will use Ribbon def file to define the command item's image, tooltip, and so forth.
        /// </summary>
        public bool AddRibbonMultiCommandItemWithDef(string strRibbonId, string strTabId, string strPanelId,
            string strItemId, int itemType, bool bIsBuildin, string strItemIdAfter,
            bool bAfter, string sRibbonForDef, string sTabForDef,
            string sPanelForDef, string sParentCmdForDef,
            bool bShowText, bool bUseLargeIcon, bool bDisplayAsComboBox, long lWidth,
            bool bIsSlideOut, ref bool bExisted)
        {
            RibbonItem controlItem = GetRibbonCommandItem(sRibbonForDef, sTabForDef, sPanelForDef, sParentCmdForDef, strItemId);
            if (controlItem == null)
                return false;

            s_ControlUsedForCreate = controlItem;

            string sDefaultText = "";
            bool ret = AddRibbonMultiCommandItem(strRibbonId, strTabId, strPanelId, strItemId,
                itemType, bIsBuildin, strItemIdAfter, bAfter, sDefaultText, sDefaultText,
                sDefaultText, IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon, bDisplayAsComboBox, lWidth,
                bIsSlideOut, ref bExisted);

            s_ControlUsedForCreate = null;

            return ret;
        }

        /// <summary>
        /// Add item to ribbon with multi command type.  This version will use help def file to define the command item's image, tooltip, and so forth.
        /// </summary>
        public bool AddRibbonMultiCommandItemWithHelpDef(string strRibbonId, string strTabId, string strPanelId,
            string strItemId, int itemType, bool bIsBuildin, string strItemIdAfter,
            bool bAfter, string sParentCmdForDef,
            bool bShowText, bool bUseLargeIcon, bool bDisplayAsComboBox, long lWidth,
            bool bIsSlideOut, ref bool bExisted)
        {
            RibbonItem controlItem = GetHelpCommandItem(sParentCmdForDef, strItemId);
            if (controlItem == null)
                return false;

            s_ControlUsedForCreate = controlItem;

            string sDefaultText = "";
            bool ret = AddRibbonMultiCommandItem(strRibbonId, strTabId, strPanelId, strItemId,
                itemType, bIsBuildin, strItemIdAfter, bAfter, sDefaultText, sDefaultText,
                sDefaultText, IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon, bDisplayAsComboBox, lWidth,
                bIsSlideOut, ref bExisted);

            s_ControlUsedForCreate = null;

            return ret;
        }

        /// <summary>
        /// Add item to item with multi command type
        /// </summary>
        public bool AddToRibbonMultiItem(string strRibbonId, string strTabId, string strPanelId, string strItemId,
            int parentItemType, bool bIsBuildin, string strItemIdAfter, bool bAfter,
            string strInternalCmdName, string strButtonText, string strTooltip,
            string strDescription, IntPtr hImage,
            IntPtr hLargeImage, bool bShowText, bool bUseLargeIcon)
        {
            // If the bar Id is empty, we will try to find the control in application menu
            if (string.IsNullOrEmpty(strRibbonId))
            {
                // ApplicationMenu has no TAB and panel, only a slide panel, so tab Id and panel Id is same string.
                InvApplicationMenuItem mainMenuItem = _FindRibbonItemInCollection(ComponentManager.ApplicationMenu.MenuContent.Items, strItemId) as InvApplicationMenuItem;
                if (mainMenuItem == null)
                    return false;
                // Create the flow button and set properties 
                InvApplicationMenuItem context = APIObjectsCreator.CreateApplicationMenuItem(strInternalCmdName);
                if (parentItemType == (int)RibbonCommandItemType.Checklist)
                    context.IsCheckable = true;

                // Application menu entries always get text and a large icon, whatever bShowText
                // and bUseLargeIcon say.
                if (!SetRibbonItemCommonProperties(context, strInternalCmdName, bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage, true, true))
                    return false;

                // then check whether we need to add it as subitem
                if (!string.IsNullOrEmpty(strItemIdAfter))
                    return _InsertItemToCollection(mainMenuItem.Items, context, strItemIdAfter, bAfter);

                mainMenuItem.Items.Add(context);
                return true;
            }
            else // Ribbon bar command item
            {

                InvFlowRibbonControl flowRibbon = GetRibbon(strRibbonId);
                if (flowRibbon == null)
                    return false;

                // We can only support checklist and button under gallery, so use RibbonListButton as base type.
                // And the base type can also hold split button.
                RibbonListButton buttonAll = null;
                InvFlowRibbonGallery gallery = null;

                // An empty tab id means the parent is looked up on the quick access toolbar of
                // that ribbon.
                if (string.IsNullOrEmpty(strTabId))
                {
                    // Try to find quickaccess cmd with specified name.
                    buttonAll = _FindRibbonItemInCollection(QATUtil.GetQatSource(strRibbonId).Items, strItemId) as RibbonListButton;
                }
                else
                {
                    //Get the tab object and panel object, if fail then return false
                    RibbonTab ribbonTab = flowRibbon.FindTab(strTabId);
                    if (ribbonTab == null)
                        return false;
                    RibbonPanel ribbonPanel = ribbonTab.FindPanel(strPanelId);
                    if (ribbonPanel == null)
                        return false;

                    // Try to find cmd item with specified name in the panel
                    RibbonItemEnumerator e = FlowRibbonPanel.GetFlowItemEnumerator(ribbonPanel);
                    e.Reset();
                    while (e.MoveNext())
                    {
                        var obj = e.Current;
                        if (string.CompareOrdinal(GetControlId(obj), strItemId) == 0)
                        {
                            // Both casts run so the match is kept as whichever of the two types it
                            // is. An item of another type leaves both null, and the method later
                            // returns false.
                            buttonAll = obj as RibbonListButton;
                            gallery = obj as InvFlowRibbonGallery;
                            break;
                        }
                    }
                }

                // Gallery button always a new button, because button in gallery is css like.
                if (gallery != null)
                {
                    foreach (RibbonItem obj in gallery.Items)
                    {
                        // Prevent duplicately.
                        if (string.CompareOrdinal(GetControlId(obj), strInternalCmdName) == 0)
                        {
                            // For a duplicate child the result is not a plain false. It is true
                            // only when the gallery's flow item has a placeholder.
                            return (gallery as IFlowRibbonItem).FlowItem.PlaceHolder != null;
                        }
                    }

                    InvFlowRibbonButton button = APIObjectsCreator.CreateButton(strInternalCmdName);
                    if (!SetRibbonItemCommonProperties(button, strInternalCmdName, bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage, bShowText, bUseLargeIcon))
                        return false;

                    // then check whether we need to add it as subitem
                    if (!string.IsNullOrEmpty(strItemIdAfter))
                        return _InsertItemToCollection(gallery.Items, button, strItemIdAfter, bAfter);
                    else
                        gallery.Items.Add(button);

                    return true;
                }

                if (buttonAll == null)
                    return false;


                RibbonItem context;
                foreach (var obj in buttonAll.Items)
                {
                    if (string.CompareOrdinal(GetControlId(obj), strInternalCmdName) == 0)
                    {
                        IFlowRibbonItem item = buttonAll as IFlowRibbonItem;
                        // The same duplicate rule applies as for galleries: the result depends on
                        // whether the parent has a placeholder, and nothing is added.
                        return item != null && item.FlowItem.PlaceHolder != null;
                    }
                }

                InvFlowRibbonCommandItem item2 = APIObjectsCreator.CreateCommandItem(strInternalCmdName);
                // A checklist parent makes each child checkable, and any other parent type gives a
                // plain command item.
                item2.IsCheckable = (parentItemType == (int)RibbonCommandItemType.Checklist);
                context = item2;

                if (!SetRibbonItemCommonProperties(context, strInternalCmdName,
                    bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage, bShowText, bUseLargeIcon))
                    return false;

                // then check whether we need to add it as subitem
                if (!string.IsNullOrEmpty(strItemIdAfter))
                    return _InsertItemToCollection(buttonAll.Items, context, strItemIdAfter, bAfter);

                buttonAll.Items.Add(context);
                return true;
            }
        }

        /// <summary>
        /// Add item to item with multi command type.  This version will use Ribbon def file to define the command item's image, tooltip, and so forth.
        /// </summary>
        public bool AddToRibbonMultiItemWithDef(string strRibbonId, string strTabId, string strPanelId,
            string strItemId, int parentItemType, bool bIsBuildin, string strItemIdAfter,
            bool bAfter, string strInternalCmdName, string sRibbonForDef, string sTabForDef,
            string sPanelForDef, string sParentCmdForDef,
            bool bShowText, bool bUseLargeIcon)
        {
            RibbonItem controlItem = GetRibbonCommandItem(sRibbonForDef, sTabForDef, sPanelForDef, sParentCmdForDef, strInternalCmdName);
            if (controlItem == null)
                return false;

            s_ControlUsedForCreate = controlItem;

            string sDefaultText = "";
            bool ret = AddToRibbonMultiItem(strRibbonId, strTabId, strPanelId, strItemId, parentItemType,
            bIsBuildin, strItemIdAfter, bAfter, strInternalCmdName, sDefaultText, sDefaultText,
            sDefaultText, IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon);

            s_ControlUsedForCreate = null;

            return ret;
        }

        /// <summary>
        /// Add item to item with multi command type.  This version will use help def file to define the command item's image, tooltip, and so forth.
        /// </summary>
        public bool AddToRibbonMultiItemWithHelpDef(string strRibbonId, string strTabId, string strPanelId,
            string strItemId, int parentItemType, bool bIsBuildin, string strItemIdAfter,
            bool bAfter, string strInternalCmdName, string sParentCmdForDef,
            bool bShowText, bool bUseLargeIcon)
        {
            RibbonItem controlItem = GetHelpCommandItem(sParentCmdForDef, strInternalCmdName);
            if (controlItem == null)
                return false;

            s_ControlUsedForCreate = controlItem;

            string sDefaultText = "";
            bool ret = AddToRibbonMultiItem(strRibbonId, strTabId, strPanelId, strItemId, parentItemType,
            bIsBuildin, strItemIdAfter, bAfter, strInternalCmdName, sDefaultText, sDefaultText,
            sDefaultText, IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon);

            s_ControlUsedForCreate = null;

            return ret;
        }

        /// <summary>
        /// Add to help menu items with multi command type
        /// </summary>
        public bool AddToRibbonHelpMultiItem(string strItemId, bool bIsBuildin, string strItemIdAfter,
            bool bAfter, string strInternalCmdName, string strButtonText, string strTooltip,
            string strDescription, IntPtr hImage, IntPtr hLargeImage,
            bool bShowText, bool bUseLargeIcon)
        {
            // Get the help button, because the help button is menu style, so we can add item as menu items

            var helpMenu = _FindRibbonItemInCollection(ComponentManager.HelpButton.Items, strItemId) as RibbonMenuItem;
            if (helpMenu == null)
                return false;

            // In the help menu a duplicate child always fails, unlike the ribbon path, where the
            // result depends on a placeholder.
            if (_FindRibbonItemInCollection(helpMenu.Items, strInternalCmdName) != null)
                return false;

            // Create the flow button
            InvFlowRibbonMenuItem context = APIObjectsCreator.CreateFlowMenuItem(strInternalCmdName);

            // Help menu entries always show text and never use the large icon, whatever the flags
            // say.
            if (!SetRibbonItemCommonProperties(context, strInternalCmdName, bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage, true, false))
                return false;

            // then check whether we need to add it as subitem
            if (!string.IsNullOrEmpty(strItemIdAfter))
                return _InsertItemToCollection(helpMenu.Items, context, strItemIdAfter, bAfter);

            helpMenu.Items.Add(context);
            return true;
        }

        /// <summary>
        /// Add to help menu items with multi command type.  This version will use Ribbon def file to define the command item's image, tooltip, and so forth.
        /// </summary>
        public bool AddToHelpMultiItemWithDef(string strItemId, bool bIsBuildin, string strItemIdAfter,
            bool bAfter, string strInternalCmdName, string sRibbonForDef, string sTabForDef,
            string sPanelForDef, string sParentCmdForDef,
            bool bShowText, bool bUseLargeIcon)
        {
            RibbonItem controlItem = GetRibbonCommandItem(sRibbonForDef, sTabForDef, sPanelForDef, sParentCmdForDef, strInternalCmdName);
            if (controlItem == null)
                return false;

            s_ControlUsedForCreate = controlItem;

            string sDefaultText = "";
            bool ret = AddToRibbonHelpMultiItem(strItemId, bIsBuildin, strItemIdAfter,
            bAfter, strInternalCmdName, sDefaultText, sDefaultText, sDefaultText,
            IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon);

            s_ControlUsedForCreate = null;

            return ret;
        }

        /// <summary>
        /// Add to help menu items with multi command type.  This version will use help def file to define the command item's image, tooltip, and so forth.
        /// </summary>
        public bool AddToHelpMultiItemWithHelpDef(string strItemId, bool bIsBuildin, string strItemIdAfter,
            bool bAfter, string strInternalCmdName, string sParentCmdForDef,
            bool bShowText, bool bUseLargeIcon)
        {
            RibbonItem controlItem = GetHelpCommandItem(sParentCmdForDef, strInternalCmdName);
            if (controlItem == null)
                return false;

            s_ControlUsedForCreate = controlItem;

            string sDefaultText = "";
            bool ret = AddToRibbonHelpMultiItem(strItemId, bIsBuildin, strItemIdAfter,
            bAfter, strInternalCmdName, sDefaultText, sDefaultText, sDefaultText,
            IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon);

            s_ControlUsedForCreate = null;

            return ret;
        }

        /// <summary>
        /// Add separator to open file browser, the separatorname parameter is for remove use.
        /// </summary>
        public bool AddFileBrowserSeparator(string strParentCmdId,
            string strItemIdAfter, bool bAfter, ref string strSeparatorName)
        {
            //Get the application menu
            ApplicationMenu applicationMenu = ComponentManager.ApplicationMenu;

            InvFlowRibbonSeparator separator = APIObjectsCreator.CreateSeparator();

            // The name is one more than the separators already in the target list. For example,
            // two existing separators give "Separator3". The returned name is what a caller later
            // uses to remove it.
            int count = 1;

            if (string.IsNullOrEmpty(strParentCmdId))
            {
                // Only separators in the list being extended are counted, so separators in
                // different parents can share a name.
                count += applicationMenu.MenuContent.Items.Count(delegate(RibbonItem item) { return item is RibbonSeparator; });
                separator.Id = "Separator" + count.ToString();
                strSeparatorName = "Separator" + count.ToString();

                // then check whether we need to add it as subitem
                return _InsertItemToCollection(applicationMenu.MenuContent.Items, separator, strItemIdAfter, bAfter, true);
            }
            else
            {
                // Only a direct child of the application menu can be a parent, so nested items are
                // not searched.
                ApplicationMenuItem parentCmdItem = _FindRibbonItemInCollection(applicationMenu.MenuContent.Items, strParentCmdId) as ApplicationMenuItem;
                if (parentCmdItem == null)
                    return false;

                count += parentCmdItem.Items.Count(delegate(RibbonItem item) { return item is RibbonSeparator; });
                separator.Id = "Separator" + count.ToString();
                strSeparatorName = "Separator" + count.ToString();

                // Without an anchor the separator is appended to the parent's items.
                if (!string.IsNullOrEmpty(strItemIdAfter))
                    return _InsertItemToCollection(parentCmdItem.Items, separator, strItemIdAfter, bAfter, true);

                parentCmdItem.Items.Add(separator);
                return true;
            }
        }

        /// <summary>
        /// Add separator to help menu, the separatorname parameter is for remove use.
        /// </summary>
        public bool AddHelpSeparator(string strParentCmdId,
            string strItemIdAfter, bool bAfter, ref string strSeparatorName)
        {
            RibbonItemCollection helpItems = ComponentManager.HelpButton.Items;

            InvFlowRibbonSeparator separator = APIObjectsCreator.CreateSeparator();

            int count = 1;

            if (string.IsNullOrEmpty(strParentCmdId))
            {
                // The same numbering is used as for the file browser: the separators already in
                // the help items plus one.
                count += helpItems.Count(delegate(RibbonItem item) { return item is RibbonSeparator; });
                separator.Id = "Separator" + count.ToString();
                strSeparatorName = "Separator" + count.ToString();

                // then check whether we need to add it as subitem
                return _InsertItemToCollection(helpItems, separator, strItemIdAfter, bAfter, true);
            }
            else
            {
                // A parent must be a top level help item that is a RibbonMenuItem; otherwise the
                // method returns false before any name is assigned.
                RibbonMenuItem parentCmdItem = _FindRibbonItemInCollection(helpItems, strParentCmdId) as RibbonMenuItem;
                if (parentCmdItem == null)
                    return false;

                count += parentCmdItem.Items.Count(delegate(RibbonItem item) { return item is RibbonSeparator; });
                separator.Id = "Separator" + count.ToString();
                strSeparatorName = "Separator" + count.ToString();

                if (!string.IsNullOrEmpty(strItemIdAfter))
                    return _InsertItemToCollection(parentCmdItem.Items, separator, strItemIdAfter, bAfter, true);

                parentCmdItem.Items.Add(separator);
                return true;
            }
        }


    }

}
