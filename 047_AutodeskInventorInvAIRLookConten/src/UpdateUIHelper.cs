using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Inventor.InvAIRLookContent.macro;

namespace Autodesk.Inventor.InvAIRLookContent
{
    // What: Provides helper methods to finding and updating AdWindows commands.
    // Why: We could have updated the content in the command processor itself but updates are often needed for reasons other than just command processing including 
    // when we need to activate a ribbon tab due to an update request from an outside source and to ensure we cover scenarios when commands are executed using the keyboard shortcuts
    //
    // by definition, UI helper is only for ribbon UI now as Classic UI is deprecated
    public class UpdateUIHelper
    {
        /// <summary>
        /// Single instance for the process, created once by the static constructor; the private
        /// constructor keeps other code from making a second one.
        /// </summary>
        private static UpdateUIHelper mInstance;

        // WHAT:  We update the UI all the time and as UI and content become increasingly more dynamic the cost of doing so starts to increase to the point
        // it starts to appear during testing that menus are taking a couple of seconds to display on screen.  Since we no longer have the downlevel menu and only 2 ribbons
        // we can sell the whole UI for the whole session.
        // HOW: If it needs to be updated set this flag to true the next time around an idle proc update is done and the UI gets updated
        private bool s_bNeedsFullRibbonUpdate = false;
        //keeps track of newly added apps.
        private List<string> s_RibbonsToUpdate = new List<string>();
        /// <summary>
        /// Static and shared by every caller; true only for the duration of OnIdleCmdUpdateUi, so
        /// combo contents are refreshed during that pass and not on other update paths.
        /// </summary>
        private static bool m_bUpdateItemData = false;
        private RibbonTab m_LastActiveRibbonTab;

        static UpdateUIHelper()
        {
            mInstance = new UpdateUIHelper();
        }

        private UpdateUIHelper()
        {
        }
        public static UpdateUIHelper Instance
        {
            get
            {
                return mInstance;
            }
        }

        private InvFlowRibbonControl ActiveRibbon
        {
            get
            {
                return CommonPage.Instance.ActiveRibbon;
            }
        }

        /// <summary>
        /// Static so the next call remembers that the Show Panels panel was hidden because of a
        /// merged contextual tab, and can show it again once that tab is gone.
        /// </summary>
        static bool m_bPanelHiddenBecauseMergedContextualTabIsShown;
        public static bool UpdateItemData
        {
            get
            {
                return m_bUpdateItemData;
            }
            set
            {
                m_bUpdateItemData = value;
            }
        }
        public bool NeedsFullUpdate
        {
            get
            {
                return s_bNeedsFullRibbonUpdate;
            }
            set
            {
                s_bNeedsFullRibbonUpdate = value;
            }
        }

        /// <summary>
        /// Null or empty ids are ignored and duplicates are added only once, so a ribbon marked
        /// several times is updated once.
        /// </summary>
        public void MarkRibbonToUpdate(string strRibbonId)
        {
            if (!String.IsNullOrEmpty(strRibbonId))
            {
                if (!s_RibbonsToUpdate.Contains(strRibbonId))
                    s_RibbonsToUpdate.Add(strRibbonId);
            }
        }

        // the Ribbon idle proc... only called when the ribbon gets focus and after a command has been executed
        // and processed.  It will call host methods to update the states of any commands on the ribbon bars for any loaded Ribbon Environment and then update the 
        // UI here to reflect the updated command states.
        // Companion to this method is OnIdleCmdProc where commands are sent for processing and where subscripton to command events and updating contextual tabs is also handled.
        public virtual void OnIdleCmdUpdateUi()
        {
            // Runs before the StopUpdatingRibbonUI check, so ribbon windows are re-enabled even
            // when the rest of the update is skipped.
            ContentUtil.RibbonTerm.EnableRibbonWindows();

            if (CommonPage.StopUpdatingRibbonUI == true)
                return;

            // The QAT pass runs first so its saved states are taken before the ribbon pass changes
            // item visibility; NeedsFullUpdate is cleared inside UpdateRibbonItemsForUnloadedApps
            // only when an active ribbon exists, so with no active ribbon the full update is
            // retried on the next idle.
            if (NeedsFullUpdate)
            {
                UpdateQATItemsForUnloadedApps();
                UpdateRibbonItemsForUnloadedApps();
            }

            if (ActiveRibbon == null)
                return;

            // Set for the whole pass so that _UpdateRibbonCombo also reloads combo contents; it
            // must be reset at the end or every later combo update would reload data.
            UpdateItemData = true;

            //see if we can find our ribbon buttons
            bool bFirstTime = ActiveRibbon.FirstTimeFlag;

            QuickAccessToolBarSource qat = ComponentManager.QuickAccessToolBar;
            // QAT items are updated with maintainHiddenItems true, so items the user has hidden
            // are not shown again.
            FindAndUpdateCmd(qat.Items, true);
            foreach (RibbonTab tab in ActiveRibbon.Tabs)
            {
                // Only the active tab and merged contextual tabs are updated on idle, to keep the
                // idle cost low; other tabs are refreshed when they become active.
                if (tab.IsActive || tab.IsMergedContextualTab)
                {
                    if (tab.IsVisible)
                    {
                        // Combo refresh is requested only when the active tab changes, not on
                        // every idle pass.
                        if (tab.IsActive && tab != m_LastActiveRibbonTab)
                        {
                            ContentUtil.RibbonMessageHandler.NotifyRibbonComboToUpdate();
                            m_LastActiveRibbonTab = tab;
                        }

                        UpdateUiRibbonTab(tab, bFirstTime);
                    }
                }
            }

            UpdateUiFloatingPanels(ActiveRibbon, bFirstTime);

            InvToolbarManager.Instance.OnIdleUpdateUI(this);

            // kNoVisibilityChange asks UpdateItem to refresh the help button's state without
            // touching its visibility.
            int visible = kNoVisibilityChange;
            UpdateUIUtil.UpdateItem(ComponentManager.HelpButton, ref visible);

            // Must stay after every update above, because combos only reload their content while
            // this is true.
            UpdateItemData = false;
            HighlightNewManager.Instance.RefreshHighlightNew();
        }

        /// <summary>
        /// Passed by ref to UpdateUIUtil.UpdateItem to mean "leave visibility as it is"; kVisible
        /// is the value that means the item is visible.
        /// </summary>
        const int kNoVisibilityChange = -1;
        const int kVisible = 1;
        // bFirstTime indicates whther this might be the first time updating the items in the object, if so even if there are no visible items
        // in the object we won't hide it and perform the full update / reflow.
        public void UpdateUiRibbonTab(RibbonTab tab, bool bFirstTime)
        {
            int mainPanelCount = 0;
            int visiblePanelCount = 0;
            // Update each of the panels in turn...
            foreach (RibbonPanel panel in tab.Panels.ToList())
            {
                UpdateUiPanel(panel, false, bFirstTime);
                // Counts panels that are visible or named; panels marked HideIfLastVisible are
                // counted separately so a tab holding only those is treated as empty.
                if (panel.IsVisible || (!panel.IsAnonymous))
                {
                    mainPanelCount++;
                    FlowRibbonPanel fp = panel as FlowRibbonPanel;
                    if (fp != null)
                    {
                        if (fp.HideIfLastVisible)
                        {
                            visiblePanelCount++;
                        }
                    }
                }
            }

            // Make sure the tab is the right size
            // We an't use ReduceToFit in this case as it will reduce everything to the same width
            // The only practical way to update the tab bound is by fake an update...

            InvFlowRibbonTab ft = tab as InvFlowRibbonTab;

            if (ft != null)
            {
                ft.NeedsUpdateAndReflow = false;
            }

            // For example 3 counted panels with 1 HideIfLastVisible gives 3 > 1, so the tab has
            // panels; a tab whose only counted panel is the Show Panels panel gives 1 > 1, false.
            bool hasAvailablePanels = (mainPanelCount > visiblePanelCount);

            // Update our custom settings we need for the custom tab class.
            if (ft != null)
            {
                // If the available panels haven't been set or if this is causing us to show the tab when we're not already shown...
                if (bFirstTime || (hasAvailablePanels != ft.HasAvailablePanels))
                {
                    ft.HasAvailablePanels = hasAvailablePanels;
                    ft.IsAnonymous = !ft.HasAvailablePanels;
                    bool b = hasAvailablePanels;

                    // NOTE:  Previously in AIR Look we would draw the tabs even if they are anonymous
                    // however due to the complexity of the way we want to draw our backgrounds this is both a little
                    // bit harder to do and visually anoying when people miss calc the size of the ribbon vs its content we end up
                    // with the scenario where the background is drawn too big or too small

                    if (hasAvailablePanels)
                    {
                        // On the first pass the tab keeps its current visibility; later it is
                        // shown again only if it had been forced off for lack of panels, and stays
                        // hidden otherwise.
                        if (bFirstTime)
                        {
                            b = tab.IsVisible;
                        }
                        else if (!InvControls.GetForcedOff(ft))
                        {
                            b = false;
                        }
                        InvControls.SetForcedOff(ft, false);
                    }
                    else
                    {
                        // Records the tab as forced off only if it was visible (or already forced
                        // off), so it can be restored when panels come back.
                        InvControls.SetForcedOff(ft, (InvControls.GetForcedOff(ft) || tab.IsVisible));
                    }

                    // Assigned only on change to avoid needless visibility notifications and
                    // relayout.
                    if (tab.IsVisible != b)
                        tab.IsVisible = b;
                }
            }
        }

        private void UpdateUiFloatingPanels(RibbonControl ribbon, bool bFirstTime)
        {
            foreach (RibbonPanel panel in ribbon.FloatingPanels)
            {
                UpdateUiPanel(panel, false, bFirstTime);
            }
        }

        // WHAT:  This method updates the visibility for a show panel panel
        // NOTE: returns a bool indicating if the visibility was changed
        // We need to check if there is a merged list otherwise the merged tabs panels will not be accounted for.
        private bool SetShowPanelsPanelVisibility(RibbonPanel panel)
        {
            bool visibilityChanged = false;

            InvFlowRibbonPanel ribbonPanel = panel as InvFlowRibbonPanel;

            bool o_bShowShowPabelsPanel = true;
            RibbonTab tab = ribbonPanel.Tab;

            // Check to see if there is a merged tab.
            bool bMergedTabExist = false;
            // Only a tab that is visible, contextual and merged counts, since only then are its
            // panels drawn on this tab.
            if (ActiveRibbon != null)
            foreach (RibbonTab t in ActiveRibbon.Tabs)
            {
                if (t.IsVisible && t.IsContextualTab && t.IsMergedContextualTab)
                {
                    bMergedTabExist = true;
                    break;
                }
            }

            if (bMergedTabExist)
            {
                // Hide the panel.
                if (ribbonPanel.IsVisible)
                {
                    visibilityChanged = true;
                    ribbonPanel.IsVisible = false;
                    // Remembered so the next call can show the panel again; the flag is static and
                    // shared by all Show Panels panels.
                    m_bPanelHiddenBecauseMergedContextualTabIsShown = true;
                }
            }
            else if (m_bPanelHiddenBecauseMergedContextualTabIsShown)
            {
                // Show the panel again since the merged tabs isn't active anymore.
                visibilityChanged = true;
                ribbonPanel.IsVisible = true;
                m_bPanelHiddenBecauseMergedContextualTabIsShown = false;
            }
            else
            {
                // Check if the Show Panels panel should be shown.
                foreach (InvFlowRibbonPanel panel2 in tab.Panels)
                {
                    if (!panel2.IsVisible)
                    {
                        if (panel2.IsAnonymous == false)
                        {
                            // Skips the Show Panels panel itself so its own hidden state does not
                            // decide its visibility.
                            if (panel2.Source.Id != "id_PanelP_ShowPanels")
                            {
                                o_bShowShowPabelsPanel = false;
                                break;
                            }
                        }
                    }
                }

                if (o_bShowShowPabelsPanel)
                {
                    if (ribbonPanel.IsVisible)
                    {
                        visibilityChanged = true;
                        ribbonPanel.IsVisible = false;
                    }

                }
                else if (!ribbonPanel.IsVisible)
                {
                    visibilityChanged = true;
                    ribbonPanel.IsVisible = true;
                }
            }

            return visibilityChanged;
        }


        // We need this to update the available panels so we can also update the appropriate tabs
        private void UpdateUiPanel(RibbonPanel panel, bool maintainHiddenItems, bool bFirstTime)
        {
            //load commands if necessary
            MacroCmdsUtil.Instance.LoadCommands(panel);

            RibbonPanelSource source = panel.Source;
            FlowRibbonPanelSource fs = source as FlowRibbonPanelSource;

            RibbonItemCollection items = source.Items;
            if (fs != null)
            {
                // Flow panels are updated from OriginalItems, the full item list, rather than the
                // items currently laid out, so items that were flowed away are updated too.
                items = fs.OriginalItems;
            }


            bool panelVisibilityHasChanged = false;
            // panelVisibilityHasChanged reports whether any item's availability changed; together
            // with NeedsReflow it decides whether the panel is reflowed below.
            bool panelHasVisibleItems = FindAndUpdateCmd(items, maintainHiddenItems, out panelVisibilityHasChanged, bFirstTime);
            InvFlowRibbonCustomPanel custPanel = panel as InvFlowRibbonCustomPanel;
            if (custPanel != null)
            {
                custPanel.UpdateItems(bFirstTime);
            }

            // The Show Panels panel is always anonymous and its visibility is computed by
            // SetShowPanelsPanelVisibility rather than from its item count.
            if (panel.Source.Id == "id_PanelP_ShowPanels")
            {
                // This trouble panel will be anonymous always
                // However it's visibility will depend on the size of the ribbon panel
                if (bFirstTime)
                {
                    // Set only on the first pass; HideIfLastVisible makes the tab treat this panel
                    // as not counting towards available panels.
                    InvFlowRibbonPanel invPanel = panel as InvFlowRibbonPanel;
                    if (invPanel != null)
                    {
                        invPanel.IsAnonymous = true;
                        invPanel.HideIfLastVisible = true;
                    }

                }
                panelVisibilityHasChanged = SetShowPanelsPanelVisibility(panel);
                // The visibility of this panel is no decided by the ribbon control
                // we don't have to verify it
            }
            else
            {
                InvFlowRibbonPanel ribbonPanel = panel as InvFlowRibbonPanel;
                if (ribbonPanel != null)
                {
                    // Same rule as for tabs: recalculated only on the first pass or when item
                    // availability changes, so user-chosen panel visibility is kept otherwise.
                    if (bFirstTime || (panelHasVisibleItems != ribbonPanel.PanelHasVisibleItems))
                    {
                        ribbonPanel.PanelHasVisibleItems = panelHasVisibleItems;
                        panel.IsAnonymous = !(panelHasVisibleItems);
                        bool b = panelHasVisibleItems;
                        if (panelHasVisibleItems)
                        {
                            // On the first pass the current visibility is kept; later a panel
                            // regaining items is shown only if it was previously forced off.
                            if (bFirstTime)
                            {
                                b = panel.IsVisible;
                            }
                            else if (!InvControls.GetForcedOff(ribbonPanel))
                            {
                                b = false;
                            }
                            InvControls.SetForcedOff(ribbonPanel, false);
                        }
                        else
                        {
                            // Marks the panel as forced off only if it was visible, so it is shown
                            // again when it regains items.
                            InvControls.SetForcedOff(ribbonPanel, (InvControls.GetForcedOff(ribbonPanel) || panel.IsVisible));
                        }
                        panel.IsVisible = b;
                    }
                }
            }

            bool reflowPanel = false;
            if (source is FlowRibbonPanelSource)
            {
                // Reflow the panel when the items visibility has changed
                // or when the collapsing model has changed
                reflowPanel = ((FlowRibbonPanelSource)source).NeedsReflow;
            }

            FlowRibbonControl frc = panel.RibbonControl as FlowRibbonControl;

            // Reflow is done only when something changed, since reflowing every panel on each idle
            // pass is costly.
            if (frc != null && (panelVisibilityHasChanged || reflowPanel))
            {
                frc.ReflowPanel(panel, false);
            }

            // These two panels override all the rules above: they are visible exactly when at
            // least one child, or one item of a row panel, is visible.
            if (source.Id == "id_ModelFeaturesPanel" || source.Id == "id_SheetMetalFeaturesPanel")
            {
                // if a sketch has been created or an image inserted, then should be able to see panels
                panel.IsVisible = PanelChildrenVisible(items);
            }
        }

        /// <summary>
        /// Full update of every tab and floating panel of one ribbon, used for ribbons marked by
        /// MarkRibbonToUpdate.
        /// </summary>
        internal void UpdateUIRibbon(InvFlowRibbonControl ribbon)
        {
            if (CommonPage.StopUpdatingRibbonUI == true)
                return;

            if (ribbon != null)
            {
                foreach (RibbonTab tab in ribbon.Tabs)
                {
                    UpdateUiRibbonTab(tab, ribbon.FirstTimeFlag);
                }
                UpdateUiFloatingPanels(ribbon, ribbon.FirstTimeFlag);
                // Cleared only after a complete pass, so later updates use the change-only rules
                // for tabs and panels.
                ribbon.FirstTimeFlag = false;
            }

        }

        /// <summary>
        /// Looks one level into row panels; returns false for an empty collection.
        /// </summary>
        private bool PanelChildrenVisible(RibbonItemCollection items)
        {
            foreach (RibbonItem anItem in items)
            {
                RibbonRowPanel rp = anItem as RibbonRowPanel;
                if (rp != null)
                {
                    foreach (RibbonItem rowItem in rp.Items)
                    {
                        if (rowItem.IsVisible)
                            return true;
                    }
                }
                else
                {
                    if (anItem.IsVisible)
                        return true;
                }
            }
            return false;
        }

        //Update the newly added items under Ribbons and context menu

        // For Inventor Ribbons
        // WHAT: This is used to update InvRibbonOptions.Instance collection when an AIR is unloaded
        // HOW: It will iterate the ribbon tabs and panels and remove all commands that are not applicable to the current environment's button list
        private void UpdateRibbonItemsForUnloadedApps()
        {
            // Nothing to do until the ribbon dictionary exists.
            if (CommonPage.Instance.RibbonDictionary == null)
                return;

            // newly loaded apps
            foreach (string appId in CommonPage.Instance.RibbonDictionary.Keys)
            {
                // Only ribbons marked through MarkRibbonToUpdate get a full update.
                if (s_RibbonsToUpdate.Contains(appId))
                {
                    InvFlowRibbonControl ribbon = CommonPage.Instance.RibbonDictionary[appId];
                    UpdateUIRibbon(ribbon);
                }
            }

            // application menu
            ApplicationMenu appMenu = ComponentManager.ApplicationMenu;
            // Application menu items are made visible again when their commands become available,
            // not only hidden.
            FindAndUpdateCmdVisiblity(appMenu.MenuContent.Items, true);

            // All ribbons are marked for reflow because any of them may hold items of an unloaded
            // add-in; the active one is reflowed at once.
            FlowRibbonControl.SetNeedToReflowAllRibbons();


            if (ActiveRibbon != null)
            {
                ActiveRibbon.ReflowTabs();
                NeedsFullUpdate = false;
            }

            // qat items
            QuickAccessToolBarSource qat = ComponentManager.QuickAccessToolBar;
            // The QAT pass runs last with isQat true, so unavailable buttons are removed from the
            // QAT instead of just hidden.
            FindAndUpdateCmdVisiblity(qat.Items, false, true);
        }

        private void UpdateQATItemsForUnloadedApps()
        {
            //list all the available command
            QATUtil.SaveCurrentQATStates();

            // qat items

            QATUtil.UpdateQATItemsForUnloadedApps();

            QATUtil.UpdateCurrentQATUsingInternalSource();
        }

        // remove the unloaded app command 
        private bool UpdatePanelItemsVisibility(RibbonPanel panel)
        {
            // ribbon add-in items
            RibbonItemCollection items = FlowRibbonPanel.PanelItems(panel);
            // Update all the commands under ribbon add-in iteration and update the list accordingly
            bool visibilityHasChanged = FindAndUpdateCmdVisiblity(items, true);

            // The panel ends up visible exactly when at least one item in it remains displayable.
            panel.IsVisible = visibilityHasChanged;
            return visibilityHasChanged;
        }

        //Remove unloaded Add-in item as well from the QAT list

        // For Ribbons / Context Menu items
        private bool FindAndUpdateCmdVisiblity(RibbonItemCollection items, bool bMakeVisible)
        {
            return FindAndUpdateCmdVisiblity(items, bMakeVisible, false);
        }

        // Temporary solution to remove unavailable items from qat
        // For Ribbon / Context menu items
        private RibbonItemCollection m_removeItemsFromQat = new RibbonItemCollection();
        private RibbonItemCollection m_addItemsToQat = new RibbonItemCollection();

        /// <summary>
        /// Returns true if any item, row item, split-button entry or menu entry is displayable; an
        /// empty collection returns false.
        /// </summary>
        private bool FindAndUpdateCmdVisiblity(RibbonItemCollection items, bool bMakeVisible, bool isQat)
        {

            bool somethingVisible = false;

            IRibbonMessages ribbonMessageHandler = ContentUtil.RibbonMessageHandler;

            foreach (RibbonItem item in items)
            {
                if (item is RibbonRowPanel)
                {
                    // use a loop to process items in the row panel
                    RibbonItemCollection rowItems = ((RibbonRowPanel)item).Items;
                    bool bRowPanelSomethingVisible = FindAndUpdateCmdVisiblity(rowItems, bMakeVisible, isQat);
                    somethingVisible |= bRowPanelSomethingVisible;
                }
                else if ((item is InvFlowRibbonCombo) == true ||
                         (item is InvFlowRibbonGallery) == true)
                {
                    // Combobox item will be handled separately
                    continue;
                }
                else if (item is InvFlowRibbonSplitButton)
                {
                    // RibbonParameterItem is derived from RibbonSplitButton
                    // We need to evaluate the command enabled/disabled state 
                    // for all command and hide/show the combo accordingly

                    // In Inventor 2013 an availability model will be mantained
                    // for split buttons as well, so here we must make sure to reset
                    // the visibility of the items in the list.


                    var inavilableButtons = item as InvFlowRibbonSplitButton;
                    RibbonListButton parent = inavilableButtons;
                    bool somethingInParentVisible = false;
                    foreach (var buttonItem in parent.Items)
                    {
                        if (buttonItem is RibbonItem)
                        {
                            var button = buttonItem as RibbonItem;
                            string idMapped = GlobalCommandHandler.TranslateCommandId(button.Id);
                            bool isEnabled = ribbonMessageHandler.ShouldDisplayAddInItem(idMapped);
                            // If is enabled is false OR if we are not maintaining the hidden items, make invisible 
                            if ((isEnabled == false) || bMakeVisible)
                            {
                                button.IsVisible = isEnabled;
                            }

                            somethingInParentVisible |= isEnabled;
                        }
                    }

                    // If we aren't montaining the hidden items, or if we don't have something visible in our panel, make it invisible...
                    if (somethingInParentVisible == false || bMakeVisible)
                    {
                        parent.IsVisible = somethingInParentVisible;
                    }

                    somethingVisible |= somethingInParentVisible;
                }
                else if (item is InvApplicationMenuItem)
                {
                    // Update content
                    var submenu = item as InvApplicationMenuItem;

                    // Assume this item should be made visible now
                    bool b = item.IsVisible;

                    // A submenu is displayable when any of its children is, worked out
                    // recursively.
                    if (submenu.HasItems)
                    {
                        // Sub-menu item
                        b = FindAndUpdateCmdVisiblity(submenu.Items, bMakeVisible, isQat);
                    }
                    else
                    {
                        // Leaf meenu item
                        // Search for the temporary add-in hook command ID that we have saved on load
                        // in IdMapper
                        string strId = GlobalCommandHandler.TranslateCommandId(item.Id);
                        b = ribbonMessageHandler.ShouldDisplayAddInItem(strId);
                    }

                    // A menu item that is forced off stays hidden regardless of availability,
                    // though it still counts towards somethingVisible.
                    if (InvControls.GetForcedOff(submenu))
                    {
                        item.IsVisible = false;
                    }
                    else if (!b || bMakeVisible)
                    {
                        item.IsVisible = b;
                    }

                    somethingVisible |= b;
                }
                else if (item is InvFlowRibbonButton)
                {
                    // Enable/Disable Ribbon AddIn panel entries based on availability of the add-in
                    string idMapped = GlobalCommandHandler.TranslateCommandId(item.Id);
                    bool isEnabled = ribbonMessageHandler.ShouldDisplayAddInItem(idMapped);
                    // for qat collection, there may be cases where the button is disabled
                    if (isQat == true && isEnabled == false)
                    {
                        m_removeItemsFromQat.Add(item);
                    }
                    else
                    {
                        // If is enabled is false OR if we are not maintaining the hidden items, make invisible 
                        if ((isEnabled == false) || bMakeVisible)
                        {
                            item.IsVisible = isEnabled;
                        }

                        somethingVisible |= isEnabled;
                    }
                }
            }

            // Remove add-in ribbon panel elements if its add-in is no longer available
            // for qat collection, there may be cases where the button is disabled
            if (isQat == true && m_removeItemsFromQat.Count > 0)
            {
                foreach (var item in m_removeItemsFromQat)
                {

                    // there may be a case where the unavailable button is visible and enabled
                    // which results in the element existing in qat collection
                    // so need to remove them first

                    // case 1:  remove it from every known QAT source
                    foreach (string key in QATUtil.QATSources.Keys)
                    {
                        QuickAccessToolBarSource source = QATUtil.QATSources[key];
                        QATUtil.RemoveQatItem(item, source);
                    }

                    // case 2:  Just remove all the instance 
                    QuickAccessToolBarSource qat = ComponentManager.QuickAccessToolBar;
                    QATUtil.RemoveQatItem(item, qat);
                }
                m_removeItemsFromQat.Clear();
            }

            return somethingVisible;
        }


        // What: It will update all the ribbon add-in commands by giving the command id to the host
        //       so that the host will update/perform the necessary task for the particular command
        //       and return the availability/visibility to the AddInsButtonList Instance
        // Why:  All commands need to be updated when this ribbon is different from previous
        //       When ever there is a ribbon switching, all the commands will be 
        //       updated and the ribbon UI will be updated based on the command visibility
        //       This will make sure to update the visibility of the ribbon panels and
        //       make sure the state of command correctly.

        public bool FindAndUpdateCmd(RibbonItemCollection items, bool maintainHiddenItems)
        {
            bool bVisibilityChanged;
            return FindAndUpdateCmd(items, maintainHiddenItems, out bVisibilityChanged);
        }
        // <summary>
        // Updates the visibility of the items passed in.
        // </summary>
        // <param name="items">RibbonItemCollection to update.  Example: ActiveRibbon.ActiveTab.Panels[myPanelName].Source.Items</param>
        // <param name="maintainHiddenItems">Maintain hidden items and ONLY change the state or availability (for example we don't make invisible items available or visible items invisible).</param>
        // <param name="bVisibilityChanged">Out bool updated if visibility of a ribbonItem has changed</param>
        // <returns>bool true if items or any of their children passed is visible</returns>
        public bool FindAndUpdateCmd(RibbonItemCollection items, bool maintainHiddenItems, out bool bVisibilityChanged)
        {
            return FindAndUpdateCmd(items, maintainHiddenItems, out bVisibilityChanged, false);
        }
        /// <summary>
        /// bFirstTime reaches only galleries and list buttons at this level; row panels are updated
        /// with the default false.
        /// </summary>
        private bool FindAndUpdateCmd(RibbonItemCollection items, bool maintainHiddenItems, out bool bVisibilityChanged, bool bFirstTime)
        {
            // Are any of our items visible (so we can tell our panel to hide itself upon inspection our calling method)?
            bool somethingVisible = false;

            bVisibilityChanged = false;
            // Update each item at this level
            foreach (RibbonItem item in items.ToList<RibbonItem>())
            {
                // With maintainHiddenItems, hidden items are skipped entirely so they stay hidden
                // and keep their state.
                if ((maintainHiddenItems == false) || (item.IsVisible))
                {
                    // Availability
                    bool currentAvailability = InvControls.GetItemAvailable(item);

                    if (item is RibbonRowPanel)
                    {
                        // use a loop to process items in the row panel
                        RibbonItemCollection rowItems = ((RibbonRowPanel)item).Items;
                        bool bRowPanelVisibilityChanged;
                        somethingVisible |= FindAndUpdateCmd(rowItems, maintainHiddenItems, out bRowPanelVisibilityChanged);
                        bVisibilityChanged = bVisibilityChanged || bRowPanelVisibilityChanged;
                    }
                    else
                    {
                        if (item is InvFlowRibbonComboBox)
                        {
                            // we need to update a combobox in a special way
                            _UpdateRibbonCombo((InvFlowRibbonComboBox)item, maintainHiddenItems);
                        }
                        else if (item is InvFlowRibbonGallery)
                        {
                            IInvFlowRibbonUpdateUI dialogItem = item as IInvFlowRibbonUpdateUI;
                            if (dialogItem != null)
                            {
                                bVisibilityChanged = bVisibilityChanged | dialogItem.DoUpdate(maintainHiddenItems, bFirstTime);
                            }
                        }
                        else if (item is InvFlowRibbonShowPanelButton)
                        {
                            // the show panel list needs to be rebuilt in a special way
                            UpdateRibbonShowPanelList(item as InvFlowRibbonShowPanelButton);
                        }
                        else if (item is RibbonListButton)
                        {
                            IInvFlowRibbonUpdateUI dialogItem = item as IInvFlowRibbonUpdateUI;
                            if (dialogItem != null)
                            {
                                bVisibilityChanged = bVisibilityChanged | dialogItem.DoUpdate(maintainHiddenItems, bFirstTime);
                            }
                            else
                            {
                                bVisibilityChanged = bVisibilityChanged | UpdateUIUtil.DoUpdateUI((RibbonListButton)item, maintainHiddenItems, bFirstTime);
                            }
                        }
                        // A bit ugly: separators should only be visible if they are not part of a flow panel
                        else if (item is RibbonSeparator && !FlowRibbonPanelSource.IsFlowPlaceHolder(item))
                        {
                            item.IsVisible = somethingVisible;
                            InvControls.SetItemAvailable(item, item.IsVisible);
                        }
                        else
                        {
                            // With maintainHiddenItems, kNoVisibilityChange makes UpdateItem
                            // change only the enabled state and not visibility.
                            int visible = maintainHiddenItems ? kNoVisibilityChange : 2;
                            UpdateUIUtil.UpdateItem(item, ref visible);
                        }

                        if (item is IFlowRibbonItem)
                        {
                            bool item_availability2 = InvControls.GetItemAvailable(item);

                            // If this item is visible and we aren't yet guaranteeing we have something visible (and if this isn't a panel break which defaults to visible)...
                            if ((!somethingVisible && item_availability2) && (!(item is RibbonPanelBreak)))
                            {
                                somethingVisible = true;
                            }
                            // A change in availability is what marks a visibility change, which
                            // later triggers a panel reflow.
                            if ((item is IFlowRibbonItem) && (!bVisibilityChanged) && (currentAvailability != item_availability2))
                            {
                                bVisibilityChanged = true;
                            }
                        }
                    }
                }
            }

            // Removes leading, trailing or doubled separators after visibility has changed.
            UpdateUIUtil.TrimSeparators(items);

            return somethingVisible;
        }

        private bool ItemAvailable(RibbonItem item)
        {
            if (item is IFlowRibbonItem)
            {
                return InvControls.GetItemAvailable(item);
            }
            else
            {
                return ((RibbonItem)item).IsVisible;
            }
        }


        // Why:  Incidental updates of helpBarItems events are already handled by the AdWindow api OnStatusUpdate event
        // OnStatusUpdate is subscribed to by the Ribbon host through its adapter and redirected into its OnIdleUpdateUi routine
        // This routine should be used only for updates to items that REQUIRE more than just an update message sent to them
        // This is really just a work around because AdWindows apps wouldn't work correctly in Inventor otherwise and should be removed
        // when AdAppManager cleans up there implementation
        public void UpdateRibbonMenuItem(RibbonMenuItem menuItem)
        {
            int state = kNoVisibilityChange;

            // A leaf is updated directly; a submenu is enabled only if it has at least one
            // visible, enabled child other than a separator.
            if (!menuItem.HasItems)
            {
                UpdateUIUtil.UpdateItem(menuItem, ref state);
            }
            else
            {
                bool itemAvailable = false;

                foreach (RibbonItem item in menuItem.Items)
                {
                    if (item is RibbonMenuItem)
                    {
                        UpdateRibbonMenuItem(item as RibbonMenuItem);
                    }
                    else
                    {
                        state = kNoVisibilityChange;
                        UpdateUIUtil.UpdateItem(item, ref state);
                    }

                    if (!itemAvailable && !(item is RibbonSeparator) && item.IsVisible && item.IsEnabled)
                    {
                        itemAvailable = true;
                    }
                }

                // Trimmed before computing nothing else, so the menu does not show separators
                // around hidden items.
                UpdateUIUtil.TrimSeparators(menuItem.Items);
                menuItem.IsEnabled = itemAvailable;
            }
        }

        public void UpdateRibbonComboBox(InvFlowRibbonComboBox combo)
        {
            _UpdateRibbonCombo(combo, false);
        }


        private void _UpdateRibbonCombo(InvFlowRibbonComboBox combo, bool maintainHiddenItems)
        {
            _UpdateRibbonComboStatus(combo, maintainHiddenItems);

            // Only do the command update if we're updating the data (in the past this was done every time in OnIdle and it only needs to happen when switching
            // the ribbon UI environment or loading/unloading an application into the environment)
            if (UpdateItemData == true)
            {
                // Do the special combo idle update (only called when needed to save processing time)
                combo.DoIdleUpdateContent();
            }
        }

        private void _UpdateRibbonComboStatus(InvFlowRibbonComboBox combo, bool bMaintainHiddenItems)
        {
            bool visibilityWasModified = false;
            // MAintain hidden items hus us different handling for how visibility in the comboboxes gets handled.
            // Basically we're not allowed to hide an item but we can make it greyed out if necessary

            // Recalcuate whether we should hide or show the label
            int modifyVisible_normal = bMaintainHiddenItems ? kNoVisibilityChange : 2;
            int modifyVisible = modifyVisible_normal;
            string defaultValue;
            // modifyVisible is an out parameter, so the value chosen above is replaced by the one
            // the message handler returns.
            bool isEnabled = ContentUtil.RibbonMessageHandler.IsCommandEnabled(combo.Id, out visibilityWasModified, out modifyVisible, out defaultValue);

            // Update the enabled status (do this first as we may recalc visibility in limited circumstances
            bool currentEnabled = combo.IsEnabled;
            // Enabled state is applied first because disabling a combo with a label resets it to
            // show the label.
            if (currentEnabled != isEnabled)
            {
                combo.IsEnabled = isEnabled;

                if ((combo.IsEnabled == false) && (combo.ShowLabel == true) && (String.IsNullOrEmpty(combo.Label) == false))
                {
                    combo.SetCurSel(-1);  // can't just call SetComboBoxSelectionByText because will return early if text is the same
                    combo.ShowLabelItem();
                }
            }

            // Remember we have to use our special inv available control to control visibility
            // when preserving hidden states...
            if (modifyVisible != kNoVisibilityChange)
            {
                // Visibility is applied through item availability, not IsVisible, so hidden-item
                // rules elsewhere still hold.
                InvControls.SetItemAvailable(combo, (modifyVisible == kVisible) ? true : false);
            }
        }

        public void UpdateRibbonShowPanelList(InvFlowRibbonShowPanelButton buttonList)
        {
            // The list is rebuilt only when there is an active tab and the button reports it needs
            // it, since rebuilding clears and re-adds every entry.
            if ((ActiveRibbon.ActiveTab != null) && buttonList.NeedsUpdate())
            {
                buttonList.Items.Clear();
                buttonList.AddItems();
            }
        }
    }
}
