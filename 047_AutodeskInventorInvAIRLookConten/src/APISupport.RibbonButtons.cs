/*
 * Adds and updates ribbon controls for an external API: command buttons in tabs and panels, combo
 * boxes in a panel or the quick access toolbar, and the control shown by split, checklist or plain
 * buttons. AddRibbonCommandButton walks from ribbon to tab to panel to item, creating each missing
 * level, placing it relative to an anchor id and restoring saved state. It stops early when the
 * next level's id is empty. The WithDef and WithHelpDef variants find an existing item, hold it in
 * the static s_ControlUsedForCreate for one call into the main method, then clear it. Image
 * helpers turn icon handles into bitmaps cached by command name.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Autodesk.Inventor;
using Autodesk.Windows;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows.ToolBars;
using Autodesk.Inventor.InvAIRLookResources;
using System.Windows;

namespace Autodesk.Inventor.InvAIRLookContent
{
  public partial class APISupport
  {
    #region Public Functions
    // Multi Control buttons
    //    If strTabId / strPanelId / strParentCmd is given, API will add the given control to the given multi control buttons
    public bool AddRibbonCommandButton(string strRibbonId, string strTabVisibleName, string strTabId, string strPanelVisibleName, string strPanelId, string strParentCmdId, int itemType, bool bIsBuildin, string strItemIdAfter, bool bAfter, bool bContextual, string strClientId, string strInternalCmdName, string strButtonText, string strTooltip, string strDescription, IntPtr hImage, IntPtr hLargeImage, bool bShowText, bool bUseLargeIcon, bool bIsSlideOut, bool bCreateNewFromDef)
    {
      // creationArgs is built before anything changes, and Save is called with the matching Op
      // only at the steps that create a tab, panel or button, so moving an existing item records
      // nothing.
      RibbonCommandButtonCreationArgs creationArgs = new RibbonCommandButtonCreationArgs(strRibbonId, strTabId, strPanelId, strInternalCmdName, strItemIdAfter, bAfter, bShowText, bUseLargeIcon, bIsSlideOut);
      InvFlowRibbonControl ribbon = GetRibbon(strRibbonId);
      if (null == ribbon)
        return false;

      bool bNewTab = false;
      FlowRibbonTab tab = (FlowRibbonTab)ribbon.FindTab(strTabId);
      FlowRibbonPanelSource panelSource;
      FlowRibbonPanel panel;
      // A missing tab is created here; a contextual tab starts hidden because IsVisible is set to
      // the opposite of bContextual.
      if (null == tab)
      {
        tab = APIObjectsCreator.CreateTab(strTabId, strClientId);
        tab.Title = strTabVisibleName;
        tab.IsContextualTab = bContextual;
        tab.IsVisible = !bContextual;
        // This internal tab id always becomes a hidden, merged contextual tab, whatever
        // bContextual says.
        if (strTabId == "id_INTERNAL_TabParallelFinish")
        {
          tab.IsContextualTab = true;
          tab.IsMergedContextualTab = true;
          tab.IsVisible = false;
        }
        // A blank anchor cannot be placed after, so placement falls to FindRestoredTabIdAfter.
        if (string.IsNullOrWhiteSpace(strItemIdAfter))
          bAfter = false;
        // FindRestoredTabIdBefore may return a different anchor. If it returns nothing and the
        // ribbon has tabs, the new tab goes before the first tab. With no tabs the anchor is
        // emptied so the tab is appended.
        if (bAfter)
        {
          string strTabBefore = FindRestoredTabIdBefore(strRibbonId, strTabId, strItemIdAfter);
          if (!string.IsNullOrWhiteSpace(strTabBefore))
          {
            strItemIdAfter = strTabBefore;
          }
          else if (ribbon.Tabs.Count > 0)
          {
            bAfter = false;
            strItemIdAfter = ribbon.Tabs[0].Id;
          }
          else
          {
            strItemIdAfter = string.Empty;
          }
        }
        else
        {
          // The anchor is replaced by what FindRestoredTabIdAfter returns; an empty result means
          // append.
          strItemIdAfter = FindRestoredTabIdAfter(strRibbonId, strTabId, strItemIdAfter);
        }
        // Recorded before insertion, so the save has already happened even if the anchor lookup
        // below returns false.
        creationArgs.Save(RibbonCommandButtonCreationArgs.Op.AddTab);
        if (string.IsNullOrEmpty(strItemIdAfter))
        {
          ribbon.Tabs.Add(tab);
        }
        else
        {
          RibbonTab tabAfter = ribbon.FindTab(strItemIdAfter);
          // An anchor id that names no tab ends the call with false, and the created tab is never
          // inserted.
          if (null == tabAfter)
            return false;
          int index = ribbon.Tabs.IndexOf(tabAfter);
          // Example: anchor at index 2 gives index 3 when bAfter is true, or index 2 when false,
          // which pushes the anchor to 3.
          ribbon.Tabs.Insert(bAfter ? index + 1 : index, tab);
        }
        // Tab state is restored only after the tab is in the collection. An empty panel id means a
        // tab-only request, which succeeds here.
        RestoreTabState(strRibbonId, strTabId);
        if (strPanelId.Length <= 0)
          return true;
        // strItemIdAfter now holds the tab anchor, not a panel id; bNewTab makes the panel
        // placement below ignore it and append.
        bNewTab = true;
      }
      else if (strPanelId.Length <= 0)
      {
        // An existing tab with no panel id leaves nothing to add, so this reports false.
        return false;
      }

      panel = (FlowRibbonPanel)tab.FindPanel(strPanelId);
      // A missing panel is placed with the same anchor rules as tabs, using the panel variants of
      // the restore lookups.
      if (null == panel)
      {
        panel = APIObjectsCreator.CreatePanel(strPanelId, strClientId);
        panel.Source.Title = strPanelVisibleName;
        if (string.IsNullOrWhiteSpace(strItemIdAfter))
          bAfter = false;
        if (bAfter)
        {
          string strPanelBefore = FindRestoredPanelIdBefore(strRibbonId, strTabId, strPanelId, strItemIdAfter);
          if (!string.IsNullOrWhiteSpace(strPanelBefore))
          {
            strItemIdAfter = strPanelBefore;
          }
          else if (tab.Panels.Count > 0)
          {
            bAfter = false;
            strItemIdAfter = tab.Panels[0].Source.Id;
          }
          else
          {
            strItemIdAfter = string.Empty;
          }
        }
        else
        {
          strItemIdAfter = FindRestoredPanelIdAfter(strRibbonId, strTabId, strPanelId, strItemIdAfter);
        }
        // When appending, a last panel whose id matches the show-panels id (case-insensitive)
        // stays last. Example: [A, B, ShowPanels] becomes [A, B, New, ShowPanels].
        if (bNewTab || string.IsNullOrEmpty(strItemIdAfter))
        {
          RibbonPanel lastPanel = tab.Panels.LastOrDefault();
          if (null != lastPanel && null != lastPanel.Source && string.Equals(lastPanel.Source.Id, "id_PanelP_ShowPanels", StringComparison.CurrentCultureIgnoreCase))
            tab.Panels.Insert(tab.Panels.Count - 1, panel);
          else
            tab.Panels.Add(panel);
        }
        else
        {
          RibbonPanel panelAfter = tab.FindPanel(strItemIdAfter);
          // An anchor that names no panel returns false before the new panel is inserted.
          if (null == panelAfter)
            return false;
          int index = tab.Panels.IndexOf(panelAfter);
          tab.Panels.Insert(bAfter ? index + 1 : index, panel);
        }
        RestorePanelState(strRibbonId, strTabId, strPanelId);
        // The as-cast yields null for a source of another type; that case is rejected further
        // down.
        panelSource = panel.Source as FlowRibbonPanelSource;
        creationArgs.Save(RibbonCommandButtonCreationArgs.Op.AddPanel);
        // An empty command name means a panel-only request. For an existing panel the same case
        // returns false, since nothing would change.
        if (strInternalCmdName.Length <= 0)
          return true;
      }
      else
      {
        if (strInternalCmdName.Length <= 0)
          return false;
        panelSource = GetRibbonPanelSource(panel);
      }

      if (null == panelSource)
        return false;

      // Without a parent command id the button goes directly into the panel. Otherwise the parent
      // must exist and the work is handed to AddToRibbonMultiItem.
      if (string.IsNullOrEmpty(strParentCmdId))
      {
        // An item with this command name already in the panel is moved and restyled instead of
        // added twice.
        RibbonItem item = FindRibbonControl(panel, strInternalCmdName, false);
        if (null != item)
        {
          // Main panel versus slideout: this continues only when the item sits in the other area
          // from the one requested. An item already where requested returns false.
          if (panelSource.IsItemInMainPanel(item) != bIsSlideOut)
            return false;

          RibbonItem itemAfter = null;
          if (!string.IsNullOrEmpty(strItemIdAfter))
          {
            itemAfter = FindRibbonControl(panel, strItemIdAfter, false);
            if (null == itemAfter)
              return false;
          }
          if (null != itemAfter)
          {
            // The anchor must already be in the area the item is moving into, or the call returns
            // false.
            if (panelSource.IsItemInMainPanel(itemAfter) == bIsSlideOut)
              return false;
            panelSource.InsertItem(item, itemAfter, bAfter);
          }
          else if (bIsSlideOut)
          {
            // Without an anchor, the item is only moved into or out of the slideout.
            panelSource.MoveToSlideout(item);
          }
          else
          {
            panelSource.MoveFromSlidout(item);
          }
          // Display settings are reapplied. A large icon also turns a RibbonButton vertical, a
          // standard one horizontal.
          item.ShowText = bShowText;
          item.Size = bUseLargeIcon ? RibbonItemSize.Large : RibbonItemSize.Standard;
          RibbonButton button = item as RibbonButton;
          if (null != button)
            button.Orientation = bUseLargeIcon ? System.Windows.Controls.Orientation.Vertical : System.Windows.Controls.Orientation.Horizontal;
          // Images are filled only when missing, looked up by command name; the second argument
          // selects the large image.
          if (null == item.Image)
            item.Image = InvFlowRibbonUtil.Image(strInternalCmdName, false, false);
          if (null == item.LargeImage)
            item.LargeImage = InvFlowRibbonUtil.Image(strInternalCmdName, true, false);
        }
        else
        {
          RibbonItem newItem;
          // When bCreateNewFromDef is false, the item comes from s_ControlUsedForCreate. Only the
          // WithDef and WithHelpDef variants set it, so a direct call with false returns false
          // here.
          if (!bCreateNewFromDef)
          {
            newItem = s_ControlUsedForCreate;
            if (null == newItem)
              return false;
          }
          else
          {
            InvFlowRibbonButton newButton = APIObjectsCreator.CreateButton(strInternalCmdName);
            if (!SetRibbonItemCommonProperties(newButton, strInternalCmdName, bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage, bShowText, bUseLargeIcon))
              return false;
            // Every custom item already registered under this id gets the same properties and is
            // marked API-created. Unlike the new button, their property results are not checked.
            foreach (RibbonItem customItem in InvFlowRibbonControl.FindAllCustomRibbonItemsByID(strInternalCmdName))
            {
              SetRibbonItemCommonProperties(customItem, strInternalCmdName, bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage);
              InvControls.SetIsAPICreated(customItem, true);
            }
            newItem = newButton;
          }
          creationArgs.Save(RibbonCommandButtonCreationArgs.Op.AddButton);

          RibbonItem itemAfter = null;
          if (!string.IsNullOrEmpty(strItemIdAfter))
          {
            itemAfter = FindRibbonControl(panel, strItemIdAfter, false);
            if (null == itemAfter)
              return false;
          }
          // Placement: with an anchor, next to it. For the main area, before the slideout if one
          // exists, otherwise appended. For the slideout, a slideout is added first if absent,
          // then the item is appended.
          if (null != itemAfter)
          {
            panelSource.InsertItem(newItem, itemAfter, bAfter);
          }
          else if (!bIsSlideOut)
          {
            if (panelSource.HasSlideout())
              panelSource.InsertBeforeSlideout(newItem);
            else
              panelSource.AddItem(newItem);
          }
          else
          {
            if (!panelSource.HasSlideout())
              panelSource.AddSlideout();
            panelSource.AddItem(newItem);
          }
          // Saved state is restored only for newly added items, not for moved ones.
          RestoreCommandButtonState(strRibbonId, strTabId, strPanelId, strInternalCmdName);
        }
      }
      else
      {
        // The parent's own item type is passed on. Returning here skips the NeedsReflow step at
        // the end.
        RibbonItem parentItem = FindRibbonControl(panel, strParentCmdId, false);
        if (null == parentItem)
          return false;
        int parentItemType = GetRibbonCommandItemType(parentItem);
        return AddToRibbonMultiItem(strRibbonId, strTabId, strPanelId, strParentCmdId, parentItemType, bIsBuildin, strItemIdAfter, bAfter, strInternalCmdName, strButtonText, strTooltip, strDescription, hImage, hLargeImage, bShowText, bUseLargeIcon);
      }

      // Both the move and the create paths end here, so the panel lays itself out again.
      panelSource.NeedsReflow = true;
      return true;
    }

    public bool AddRibbonCommandButtonWithDef(string strRibbonId, string strTabId, string strPanelId, string strParentCmdId, int itemType, bool bIsBuildin, string strItemIdAfter, bool bAfter, string strInternalCmdName, string sRibbonForDef, string sTabForDef, string sPanelForDef, string sParentCmdForDef, bool bShowText, bool bUseLargeIcon, bool bIsSlideOut, bool bCreateNewFromDef)
    {
      RibbonItem defItem = GetRibbonCommandItem(sRibbonForDef, sTabForDef, sPanelForDef, sParentCmdForDef, strInternalCmdName);
      if (null == defItem)
        return false;

      // The definition item travels through a static field, not a parameter. It is cleared right
      // after the call so a later call cannot reuse it. Visible names, texts and client id go in
      // empty, image handles as zero, and contextual as false.
      s_ControlUsedForCreate = defItem;
      string strEmpty = "";
      bool bResult = AddRibbonCommandButton(strRibbonId, strEmpty, strTabId, strEmpty, strPanelId, strParentCmdId, itemType, bIsBuildin, strItemIdAfter, bAfter, false, strEmpty, strInternalCmdName, strEmpty, strEmpty, strEmpty, IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon, bIsSlideOut, bCreateNewFromDef);
      s_ControlUsedForCreate = null;
      return bResult;
    }

    public bool AddRibbonCommandButtonWithHelpDef(string strRibbonId, string strTabId, string strPanelId, string strParentCmdId, int itemType, bool bIsBuildin, string strItemIdAfter, bool bAfter, string strInternalCmdName, string sParentCmdForDef, bool bShowText, bool bUseLargeIcon, bool bIsSlideOut, bool bCreateNewFromDef)
    {
      // Same as the WithDef variant, but the definition item comes from the help command lookup by
      // parent id and command name.
      RibbonItem defItem = GetHelpCommandItem(sParentCmdForDef, strInternalCmdName);
      if (null == defItem)
        return false;

      s_ControlUsedForCreate = defItem;
      string strEmpty = "";
      bool bResult = AddRibbonCommandButton(strRibbonId, strEmpty, strTabId, strEmpty, strPanelId, strParentCmdId, itemType, bIsBuildin, strItemIdAfter, bAfter, false, strEmpty, strInternalCmdName, strEmpty, strEmpty, strEmpty, IntPtr.Zero, IntPtr.Zero, bShowText, bUseLargeIcon, bIsSlideOut, bCreateNewFromDef);
      s_ControlUsedForCreate = null;
      return bResult;
    }

    public bool AddRibbonComboBoxButton(string strRibbonId, string strTabId, string strPanelId, bool bIsBuildin, string strItemIdAfter, bool bAfter, string[] strItems, string strInternalCmdName, string strButtonText, string strTooltip, string strDescription, bool bIsSlideOut, int nDropDownWidth, string strClassName)
    {
      // An empty tab id selects the quick access toolbar; otherwise the combo box goes into a
      // panel of that tab.
      if (string.IsNullOrEmpty(strRibbonId))
        return false;

      InvFlowRibbonControl ribbon = GetRibbon(strRibbonId);
      if (null == ribbon)
        return false;

      InvFlowRibbonComboBox comboBox;
      if (string.IsNullOrEmpty(strTabId))
      {
        QuickAccessToolBarSource qatSource = QATUtil.GetQatSource(strRibbonId);
        RibbonItemCollection qatItems = qatSource.Items;
        // A combo box whose command id is already on the toolbar is not added again.
        if (null != _FindRibbonItemInCollection(qatItems, strInternalCmdName))
          return false;

        comboBox = APIObjectsCreator.CreateRibbonComboBox(strRibbonId, bIsBuildin, strItems, strButtonText, strInternalCmdName, strTooltip, strDescription, nDropDownWidth, strClassName);
        if (null == comboBox)
          return false;

        // Items and CustomizeVisibilityItems are separate lists, so the anchor index is found in
        // each. Example: anchor at 4 and 1 with bAfter gives 5 and 2.
        int nItemIndex = 0;
        int nVisibilityIndex = 0;
        RibbonItem itemAfter = null;
        RibbonItem visibilityItemAfter = null;
        if (!string.IsNullOrEmpty(strItemIdAfter))
        {
          itemAfter = _FindRibbonItemInCollection(qatItems, strItemIdAfter, ref nItemIndex);
          visibilityItemAfter = _FindRibbonItemInCollection(qatSource.CustomizeVisibilityItems, strItemIdAfter, ref nVisibilityIndex);
        }
        // An anchor missing from Items does not fail here: the combo box is appended to both
        // lists. An anchor missing only from the visibility list appends it there.
        if (null != itemAfter)
        {
          qatSource.Items.Insert(bAfter ? nItemIndex + 1 : nItemIndex, comboBox);
          if (null != visibilityItemAfter)
            qatSource.CustomizeVisibilityItems.Insert(bAfter ? nVisibilityIndex + 1 : nVisibilityIndex, comboBox);
          else
            qatSource.CustomizeVisibilityItems.Add(comboBox);
        }
        else
        {
          qatSource.Items.Add(comboBox);
          qatSource.CustomizeVisibilityItems.Add(comboBox);
        }
        // The edited source is applied back to the current toolbar before returning.
        QATUtil.UpdateCurrentQat(strRibbonId, qatSource);
        return true;
      }

      FlowRibbonTab tab = (FlowRibbonTab)ribbon.FindTab(strTabId);
      if (null == tab)
        return false;

      FlowRibbonPanel panel = (FlowRibbonPanel)tab.FindPanel(strPanelId);
      if (null == panel)
        return false;

      FlowRibbonPanelSource panelSource = GetRibbonPanelSource(panel);
      if (null == panelSource)
        return false;

      comboBox = (InvFlowRibbonComboBox)FindRibbonControl(panel, strInternalCmdName, false);
      // An existing combo box follows the same main-panel and slideout move rules as buttons.
      if (null != comboBox)
      {
        if (panelSource.IsItemInMainPanel(comboBox) != bIsSlideOut)
          return false;

        RibbonItem itemAfter = null;
        if (!string.IsNullOrEmpty(strItemIdAfter))
        {
          itemAfter = FindRibbonControl(panel, strItemIdAfter, false);
          if (null == itemAfter)
            return false;
        }
        if (null != itemAfter)
        {
          if (panelSource.IsItemInMainPanel(itemAfter) == bIsSlideOut)
            return false;
          panelSource.InsertItem(comboBox, itemAfter, bAfter);
        }
        else if (bIsSlideOut)
        {
          panelSource.MoveToSlideout(comboBox);
        }
        else
        {
          panelSource.MoveFromSlidout(comboBox);
        }
      }
      else
      {
        // A new combo box follows the same placement rules as a new button, including creating a
        // slideout on demand.
        comboBox = APIObjectsCreator.CreateRibbonComboBox(strRibbonId, bIsBuildin, strItems, strButtonText, strInternalCmdName, strTooltip, strDescription, nDropDownWidth, strClassName);
        if (null == comboBox)
          return false;

        RibbonItem itemAfter = null;
        if (!string.IsNullOrEmpty(strItemIdAfter))
        {
          itemAfter = FindRibbonControl(panel, strItemIdAfter, false);
          if (null == itemAfter)
            return false;
        }
        if (null != itemAfter)
        {
          if (panelSource.IsItemInMainPanel(itemAfter) == bIsSlideOut)
            return false;
          panelSource.InsertItem(comboBox, itemAfter, bAfter);
        }
        else if (!bIsSlideOut)
        {
          if (panelSource.HasSlideout())
            panelSource.InsertBeforeSlideout(comboBox);
          else
            panelSource.AddItem(comboBox);
        }
        else
        {
          if (!panelSource.HasSlideout())
            panelSource.AddSlideout();
          panelSource.AddItem(comboBox);
        }
      }

      // Only the panel path reaches these refresh calls; the toolbar path returned earlier.
      UpdateUIHelper.Instance.UpdateRibbonComboBox(comboBox);
      RibbonMessageHandler.NotifyRibbonComboToUpdate();
      panelSource.NeedsReflow = true;
      return true;
    }

    public bool IsRibbonItemImageCached(string strInternalCmdName, bool bLarge)
    {
      // True when a cached image exists for the command; bLarge selects the large or standard
      // entry.
      return null != APIRibbonItemImages.GetCachedRibbonImages(strInternalCmdName, bLarge);
    }

    public void CacheRibbonItemImage(string strInternalCmdName, IntPtr hImage, IntPtr hLargeImage)
    {
      // A zero handle leaves that size null. The as-cast yields null for any result that is not a
      // BitmapSource, and both values are cached together.
      ImageSource image = null;
      ImageSource largeImage = null;
      if (IntPtr.Zero != hImage)
        image = InvAIRLookResources.Util.InvUtil.GetBitmapSourceFromHIcon(hImage);
      if (IntPtr.Zero != hLargeImage)
        largeImage = InvAIRLookResources.Util.InvUtil.GetBitmapSourceFromHIcon(hLargeImage);
      APIRibbonItemImages.CacheRibbonImages(strInternalCmdName, image as BitmapSource, largeImage as BitmapSource);
    }

    public bool UpdateDisplayedControl(string strRibbonId, string strTabId, string strPanelId, string strCommandId, string strDisplayedControl, bool bIsBuildin, string strButtonText, string strTooltip, string strDescription, IntPtr hImage, IntPtr hLargeImage)
    {
      // An empty ribbon id targets the application menu. Only a menu item with children that is
      // API-created or split can be updated there; anything else returns false.
      if (string.IsNullOrEmpty(strRibbonId))
      {
        InvApplicationMenuItem menuItem = _FindRibbonItemInCollection(ComponentManager.ApplicationMenu.MenuContent.Items, strCommandId) as InvApplicationMenuItem;
        if (null != menuItem && menuItem.HasItems)
        {
          if (InvControls.GetIsAPICreated(menuItem) || menuItem.IsSplit)
            return SetRibbonItemCommonProperties(menuItem, strDisplayedControl, bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage, true, true);
        }
        return false;
      }

      InvFlowRibbonControl ribbon = GetRibbon(strRibbonId);
      if (null == ribbon)
        return false;

      InvFlowRibbonSplitButton splitButton = null;
      InvFlowRibbonChecklistButton checklistButton = null;
      InvFlowRibbonButton button = null;
      // An empty tab id searches the quick access toolbar; otherwise the flow enumerator walks the
      // panel's items.
      if (string.IsNullOrEmpty(strTabId))
      {
        RibbonItem qatItem = _FindRibbonItemInCollection(QATUtil.GetQatSource(strRibbonId).Items, strCommandId);
        splitButton = qatItem as InvFlowRibbonSplitButton;
        checklistButton = qatItem as InvFlowRibbonChecklistButton;
        button = qatItem as InvFlowRibbonButton;
      }
      else
      {
        RibbonTab tab = ribbon.FindTab(strTabId);
        if (null == tab)
          return false;

        RibbonPanel panel = tab.FindPanel(strPanelId);
        if (null == panel)
          return false;

        RibbonItemEnumerator enumerator = FlowRibbonPanel.GetFlowItemEnumerator(panel);
        enumerator.Reset();
        while (enumerator.MoveNext())
        {
          RibbonItem current = enumerator.Current;
          // Ids are compared ordinally, so matching is case-sensitive, and the first match ends
          // the search.
          if (string.CompareOrdinal(GetControlId(current), strCommandId) == 0)
          {
            splitButton = current as InvFlowRibbonSplitButton;
            checklistButton = current as InvFlowRibbonChecklistButton;
            button = current as InvFlowRibbonButton;
            break;
          }
        }
      }

      // The casts are checked in this order: split button, then checklist button, then plain
      // button. The first non-null one handles the update.
      if (null != splitButton)
      {
        // A split button must be split or API-created; otherwise it is left unchanged.
        if (!splitButton.IsSplit && !InvControls.GetIsAPICreated(splitButton))
          return false;

        // For a synchronized split button the displayed control must be an enabled child, which
        // becomes Current. Otherwise the button's own properties are overwritten, keeping its
        // current text visibility and size.
        if (splitButton.IsSynchronizedWithCurrentItem)
        {
          RibbonItem displayedItem = _FindRibbonItemInCollection(splitButton.Items, strDisplayedControl);
          if (null == displayedItem || !displayedItem.IsEnabled)
            return false;
          splitButton.Current = displayedItem;
        }
        else if (!SetRibbonItemCommonProperties(splitButton, strDisplayedControl, bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage, splitButton.ShowText, splitButton.Size == RibbonItemSize.Large))
        {
          return false;
        }
        return true;
      }

      if (null != checklistButton)
        return SetRibbonItemCommonProperties(checklistButton, strDisplayedControl, bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage, checklistButton.ShowText, checklistButton.Size == RibbonItemSize.Large);

      if (null != button)
        return SetRibbonItemCommonProperties(button, strDisplayedControl, bIsBuildin, strButtonText, strTooltip, strDescription, hImage, hLargeImage, button.ShowText, button.Size == RibbonItemSize.Large);

      return false;
    }

    public bool UpdateDisplayedControlWithDef(string strRibbonId, string strTabId, string strPanelId, string strCommandId, string strDisplayedControl, bool bIsBuildin, string sRibbonForDef, string sTabForDef, string sPanelForDef, string sParentCmdForDef)
    {
      // The definition item is looked up by the displayed control's id, not by strCommandId.
      RibbonItem defItem = GetRibbonCommandItem(sRibbonForDef, sTabForDef, sPanelForDef, sParentCmdForDef, strDisplayedControl);
      if (null == defItem)
        return false;

      s_ControlUsedForCreate = defItem;
      string strEmpty = "";
      bool bResult = UpdateDisplayedControl(strRibbonId, strTabId, strPanelId, strCommandId, strDisplayedControl, bIsBuildin, strEmpty, strEmpty, strEmpty, IntPtr.Zero, IntPtr.Zero);
      s_ControlUsedForCreate = null;
      return bResult;
    }

    public bool UpdateDisplayedControlWithHelpDef(string strRibbonId, string strTabId, string strPanelId, string strCommandId, string strDisplayedControl, bool bIsBuildin, string sParentCmdForDef)
    {
      // Same as the WithDef variant, with the definition taken from the help command lookup.
      RibbonItem defItem = GetHelpCommandItem(sParentCmdForDef, strDisplayedControl);
      if (null == defItem)
        return false;

      s_ControlUsedForCreate = defItem;
      string strEmpty = "";
      bool bResult = UpdateDisplayedControl(strRibbonId, strTabId, strPanelId, strCommandId, strDisplayedControl, bIsBuildin, strEmpty, strEmpty, strEmpty, IntPtr.Zero, IntPtr.Zero);
      s_ControlUsedForCreate = null;
      return bResult;
    }

    public bool GetHelpDisplayedControlInfo(string strCommandId, ref string strDisplayedName, ref string strTooltip, ref string strDescription)
    {
      // The help button is cast to RibbonListButton. Only a matching menu item that has children
      // returns information.
      FlowRibbonMenuItem menuItem = _FindRibbonItemInCollection(((RibbonListButton)ComponentManager.HelpButton).Items, strCommandId) as FlowRibbonMenuItem;
      if (null == menuItem || !menuItem.HasItems)
        return false;

      // Only name, tooltip and description are returned to the caller; the other outputs are
      // discarded.
      bool bUnused1 = false;
      bool bUnused2 = false;
      bool bUnused3 = false;
      bool bUnused4 = false;
      bool bUnused5 = false;
      int nUnused1 = -1;
      int nUnused2 = -1;
      GetCommandControlItemInfo(menuItem, ref strDisplayedName, ref bUnused1, ref bUnused2, ref bUnused3, ref bUnused4, ref bUnused5, ref strTooltip, ref strDescription, ref nUnused1, ref nUnused2);
      return true;
    }
    #endregion
  }
}
