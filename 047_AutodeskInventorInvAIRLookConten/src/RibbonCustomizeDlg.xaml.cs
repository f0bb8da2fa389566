/*
 * Hosts the ribbon customization page inside a child window of the main application window. It
 * lists commands gathered from every ribbon, macros, iLogic items and application-menu items, and
 * lets the user build a custom panel for each ribbon tab. Static entry points create one shared
 * page instance. Apply, import and export calls reach that instance only when the caller passes
 * the same parent handle. Each tab's panel layout is stored in m_cacheImported when the user
 * leaves that tab. DoApply then either replays an imported cache over a reset ribbon or rebuilds
 * the custom panels of the tabs that were edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Autodesk.Windows;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Inventor.InvAIRLookResources;
using System.Xml;
using Autodesk.Inventor.InvAIRLookResources.PersistCache;
using System.ComponentModel;
using System.Windows.Data;
using Autodesk.Inventor.InvRibbonUIResources;
using System.Windows;
using System.Reflection;
using Autodesk.Inventor.InvAIRLookContent.AppMenu;
using static Autodesk.Inventor.InvAIRLookResources.Util.InvUtil;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;

namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary>
    /// Interaction logic for CustomizeDlg.xaml
    /// </summary>
    public partial class RibbonCustomizeDlg : Page
    {
        // Static data & methods to expose a graphics window to the Framework:

        private static HwndSource s_CustomizationHwndSource = null;
        /// <summary>
        /// The single live page, set by CreateCustomizationPage and cleared by
        /// DestroyCustomizationPage. The other static entry points act on it.
        /// </summary>
        private static RibbonCustomizeDlg s_CustomizationInstance = null;

        /// <summary>
        /// Parent handle given to CreateCustomizationPage. The static entry points compare against
        /// it to check that a call belongs to this page, and IsDirty passes it to the host. An
        /// instance built by CustomizationMigrate keeps IntPtr.Zero here.
        /// </summary>
        private IntPtr m_CustomizationWndParent = IntPtr.Zero; // instance data set in the correct process space.

        /// <summary>
        /// Win32 message a dialog host sends to ask a child window which keys it wants to handle
        /// itself.
        /// </summary>
        private const int WM_GETDLGCODE = 0x0087;
        /// <summary>
        /// Reply flag for WM_GETDLGCODE asking for every key, so the host does not take Tab, Enter
        /// or arrow keys away from the page's controls.
        /// </summary>
        private const int DLGC_WANTALLKEYS = 0x0004;

        // Let the hosted page receive all keyboard input
        private static IntPtr HwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Any other message is marked unhandled and goes on to normal processing.
            if (msg == WM_GETDLGCODE)
            {
                handled = true;
                return new IntPtr(DLGC_WANTALLKEYS);
            }
            handled = false;
            return IntPtr.Zero;
        }

        /// HWND descends from the Main HWND 
        /// 
        /// Instance-independent but Main Process dependent.
        /// - Only to be called in the context of the Main Process and Main Process Thread (ApartmentState::STA)
        public static void CreateCustomizationPage(IntPtr hWndParent, Size sizeDPI, RibbonTab targetTab)
        {
            // Create a (child) Win32 window inside the Inventor Main Window
            HwndSourceParameters hwndSourceParameters = new HwndSourceParameters("Customization")
            {
                ParentWindow = hWndParent,
                WindowStyle = (int)(WindowStyles.WS_VISIBLE | WindowStyles.WS_CHILD | WindowStyles.WS_CLIPSIBLINGS)
            };

            // The page lives in its own HwndSource because it must sit as a Win32 child window of
            // a native parent.
            s_CustomizationHwndSource = new HwndSource(hwndSourceParameters);
            // Without this hook the surrounding dialog would handle navigation keys before the WPF
            // controls got them.
            s_CustomizationHwndSource.AddHook(new HwndSourceHook(HwndSourceHook));
            // Create the Customization UI Root panel
            s_CustomizationInstance = new RibbonCustomizeDlg(targetTab)
            {
                m_CustomizationWndParent = hWndParent,
                Width = sizeDPI.Width,
                Height = sizeDPI.Height
            };

            // The page becomes visible only when it is set as the root visual. Width and Height
            // come from the DPI-adjusted size the caller passed.
            s_CustomizationHwndSource.RootVisual = s_CustomizationInstance;
        }

        /// <summary>
        /// Drops the hook and both static references, so later Apply, Import and Export calls
        /// become no-ops until the page is created again.
        /// </summary>
        public static void DestroyCustomizationPage(IntPtr hWndParent)
        {
            if (s_CustomizationHwndSource != null)
            {
                s_CustomizationHwndSource.RemoveHook(new HwndSourceHook(HwndSourceHook));
                s_CustomizationHwndSource = null;
            }
            s_CustomizationInstance = null;
        }

        /// <summary>
        /// Saves the user's changes to the live ribbon, but only when hWndParent matches the handle
        /// the page was created with. A mismatched or missing page does nothing.
        /// </summary>
        public static void CustomizationApply(IntPtr hWndParent)
        {
            if ((s_CustomizationInstance != null) && (s_CustomizationInstance.m_CustomizationWndParent == hWndParent))
            {
                s_CustomizationInstance.DoApply();
            }
        }

        /// <summary>
        /// Kept as an entry point so the host can call it the same way it calls the Apply entry
        /// point.
        /// </summary>
        public static void CustomizationCancel(IntPtr hWndParent)
        {
            // No action needed - call this method just to sync with PropertyDlg
        }

        /// <summary>
        /// Resizes the live page to the host's new DPI-adjusted size. It expects
        /// CreateCustomizationPage to have run first.
        /// </summary>
        public static void CustomizationResize(Size sizeDPI)
        {
            s_CustomizationInstance.Width = sizeDPI.Width;
            s_CustomizationInstance.Height = sizeDPI.Height;
        }

        /// <summary>
        /// Forces a WPF layout pass on the live page so the host sees it up to date.
        /// </summary>
        public static void CustomizationUpdate()
        {
            s_CustomizationInstance.UpdateLayout();
        }

        /// <summary>
        /// Loads an XML customization into the live page and marks it dirty. The ribbon changes
        /// only when CustomizationApply runs later. Returns false when the handle does not match or
        /// parsing fails.
        /// </summary>
        public static bool CustomizationImport(IntPtr hWndParent, string xmlString)
        {
            if ((s_CustomizationInstance != null) && (s_CustomizationInstance.m_CustomizationWndParent == hWndParent))
            {
                // it is caller's responsibility to ensure the string is valid.
                return s_CustomizationInstance.ImportFromXmlString(xmlString);
            }
            return false;
        }

        /// <summary>
        /// Imports and applies a customization without showing the page, using a temporary
        /// instance. Passing null as the target tab makes the new instance select the active
        /// ribbon's active tab. ImportFromCache sets IsDirty, so the DoApply call that follows is
        /// not skipped.
        /// </summary>
        public static bool CustomizationMigrate(string xmlString)
        {
            RibbonCustomizeDlg instance = new RibbonCustomizeDlg(null);
            if (!instance.ImportFromXmlString(xmlString))
                return false;
            instance.DoApply();
            return true;
        }

        /// <summary>
        /// Serializes the current ribbon, QAT and panel customization to an XML string. Returns an
        /// empty string when the handle does not match or export fails.
        /// </summary>
        public static string CustomizationExport(IntPtr hWndParent)
        {
            if ((s_CustomizationInstance != null) && (s_CustomizationInstance.m_CustomizationWndParent == hWndParent))
            {
                return s_CustomizationInstance.ExportToXmlString();
            }
            return "";
        }

        /// <summary>
        /// Cap on non-separator commands in one custom panel. CacheUserCommands stops storing
        /// commands at this count, and CustomPanel_ExceedMaxItemsPrompt warns when the list is
        /// longer.
        /// </summary>
        const int m_nCustomPanelMaxItemCount = 75;
        /// <summary>
        /// Cache entries shared by every tab: one CustomPanelCache per ribbon id, plus QAT and
        /// other entries when an import was loaded. Null means no tab has been cached and nothing
        /// has been imported.
        /// </summary>
        List<CacheBase> m_cacheImported;
        /// <summary>
        /// The raw imported XML. ApplyImportsToRibbon parses it again to load ribbon settings.
        /// </summary>
        string m_customizationImported;
        /// <summary>
        /// Selects the apply path in DoApply: true replays m_cacheImported over a reset ribbon,
        /// false updates only the custom panels of tabs that were edited.
        /// </summary>
        bool m_bImported = false;

        /// <summary>
        /// Direction for the DisplayText sort key. Each click on a normal column header toggles it.
        /// </summary>
        bool bSortAscending = true;

        public RibbonCustomizeDlg(RibbonTab targetTab)
        {
            this.InitializeComponent();

            // The size set by the XAML becomes the minimum size, so the host can make the page
            // larger but not smaller than its design size.
            this.MinWidth = this.Width;
            this.MinHeight = this.Height;

            string strFontFamily;
            int lFontSize;
            ContentUtil.RibbonMessageHandler.DefaultFontSettings(out strFontFamily, out lFontSize);

            this.FontFamily = new System.Windows.Media.FontFamily(strFontFamily);
            // Converts points to WPF device-independent pixels at 96 per inch. For example, a 9 pt
            // default font becomes 9 × 4/3 = 12 pixels.
            const double points_dpi_ratio = 1.3333333333333333;  // 96 dpi/72 points per inch
            double fSizePoints = lFontSize * points_dpi_ratio;
            this.FontSize = fSizePoints;

            // remove iLogic filters without iLogic assemblies loaded
            if (!iLogicisLoaded) { RemoveiLogicFilters(); }

            // Sequence of Initialization is important here. 

            // 1) Prepare Filters
            PopulateFilters();

            // 2) Prepare available RibbonTabItems to Select from
            PopulateRibbonTabItems();

            // 3) Prepare available Macros
            PopulateMacros();

            // 4) Prepare available iLogic items
            if (iLogicisLoaded) { PopulateiLogicItems(); }

            // 5) Prepare available Application Menu items
            PopulateAppMenuItems();

            // 6) Select the target tab, This triggers commands list being filled and User Customized list being filled (from cache)
            InitialSelectTabToWorkon(targetTab);
            
            // Insert Separator entry to the beginning of CommandsListView
            InvCommandsData.Add(InvCommand.CreateSeparator());

            // Header buttons inside the commands list raise a routed Click that reaches this
            // handler, which re-sorts the list.
            m_CommandsListView.AddHandler(Button.ClickEvent, new System.Windows.RoutedEventHandler(this.OnCommandHeaderClick));
            // The sort keys put the separator entry added just above at the top of the list.
            SortCommands();

            this.UpdateMoveButtonUI();

            // Filling the lists does not count as a user edit. Clearing IsDirty also clears every
            // tab's dirty flag and tells the host nothing is pending.
            this.IsDirty = false;
        }

        /// <summary>
        /// Replaces the "Current Tabs" and "All Tabs" header entries in the filter list with one
        /// entry per customizable tab. Filters for tabs of the current ribbon go where "Current
        /// Tabs" was. Filters for tabs of every ribbon go at lAllTabCount. This also gathers each
        /// tab's commands into InvCommandsData.
        /// </summary>
        private void PopulateFilters()
        {
            // Index where the current-ribbon tab filters will be inserted.
            int lAllTabBegin = 0;
            // Index where the all-ribbon tab filters will be inserted. It moves forward each time
            // a filter goes in ahead of it.
            int lAllTabCount = 0;
            string strFilterCurrentTabs = (string)FindResource("CustomizeFilter_CurrentTabs");
            string strFilterAllTabs = (string)FindResource("CustomizeFilter_AllTabs");
            string strFilterTabSuffix = (string)FindResource("CustomizeFilter_TabSuffix");

            bool bAfterCurrentTabs = false;
            CommandFilters filterData = CommandFiltersData;
            // Example: filters [A, Current, B, All, C] give lAllTabBegin 1 and lAllTabCount 3.
            // Both headers are removed, leaving [A, B, C], and lAllTabCount is clamped to 3.
            foreach (CommandFilter filter in filterData)
            {
                if (filter.FilterName == strFilterCurrentTabs)
                {
                    bAfterCurrentTabs = true;
                }
                if (!bAfterCurrentTabs)
                {
                    lAllTabBegin++;
                }
                else if (filter.FilterName == strFilterAllTabs)
                {
                    // The later entry is removed first so that lAllTabBegin still points at the
                    // earlier one.
                    filterData.RemoveAt(lAllTabCount); // remove "All Tabs"
                    filterData.RemoveAt(lAllTabBegin); // remove "Current Tabs"
                    if (lAllTabCount >= filterData.Count)
                    {
                        lAllTabCount = filterData.Count;
                    }
                    // The filter collection was just modified, so the loop must stop here and not
                    // advance its enumerator.
                    break;
                }
                lAllTabCount++;
            }

            var currentRiibon = Autodesk.Ribbon.FlowRibbon.FlowRibbonControl.CurrentRibbon();

            foreach (Autodesk.Ribbon.FlowRibbon.FlowRibbonControl ribbon in FlowRibbonControl.Ribbons())
            {
                // Only tabs of the ribbon returned by CurrentRibbon also get a "Current Tab"
                // filter.
                bool bAddCurrentTab = currentRiibon != null && (currentRiibon == ribbon);
                // All-tab filter names start with the ribbon's visible name, so tabs with the same
                // title on different ribbons get separate filters.
                string strAllTabFilter = ribbon.VisibleName + " | ";

                foreach (RibbonTab tab in ribbon.Tabs)
                {
                    GlobalTabItem globalTab = GlobalTabManager.FindTab(tab.Id);
                    // Tabs marked as not customizable are left out of the filters entirely.
                    // PopulateRibbonTabItems applies the same check.
                    if (globalTab != null && (!globalTab.CanCustomize))
                    {
                        continue;
                    }

                    FlowRibbonTab flowTab = tab as FlowRibbonTab;
                    if (flowTab != null && (flowTab.HasAvailablePanels == false))
                    {
                        continue;
                    }

                    // The construction tab is listed only while the construction environment flag
                    // is on.
                    if (tab.Id.Contains("id_TabConstruction") && !InvFlowRibbonUtil.GetConstructionEnvironmentEnabledFlag())
                    {
                        continue;
                    }

                    if (!tab.Id.Contains("id_Tab_Hidden") && TabIsAvailable(tab))
                    {
                        string strCurrentTabFilter = "";

                        // "Current Tab(s)"
                        if (bAddCurrentTab)
                        {
                            strCurrentTabFilter = tab.Title + " " + strFilterTabSuffix;
                            // Filter ids have the form "CF_Current_" + tab id for current-ribbon
                            // filters and "CF_" + ribbon id + "_" + tab id for all-ribbon ones.
                            CommandFilter filter = new CommandFilter(strCurrentTabFilter, "CF_Current_" + tab.Id);
                            // Inserting ahead of the all-tab filters shifts them down by one, so
                            // lAllTabCount is advanced along with lAllTabBegin.
                            CommandFiltersData.Insert(lAllTabBegin++, filter);
                            lAllTabCount++;
                        }

                        // "All Tabs"
                        string strAllTabsTabFilter = strAllTabFilter + tab.Title + " " + strFilterTabSuffix;
                        CommandFilter tabFilter = new CommandFilter(strAllTabsTabFilter, "CF_" + ribbon.Id + "_" + tab.Id);
                        CommandFiltersData.Insert(lAllTabCount++, tabFilter);
                        // "All Tabs" | Command List
                        FillAllTabCommands(tab, strAllTabsTabFilter, strCurrentTabFilter);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the tab combo with tabs whose custom panel the user can edit. It uses the same
        /// customizability and available-panel checks as PopulateFilters, and also skips the
        /// "id_Tab3DA" tabs and merged contextual tabs.
        /// </summary>
        private void PopulateRibbonTabItems()
        {
            foreach (Autodesk.Ribbon.FlowRibbon.FlowRibbonControl ribbon in FlowRibbonControl.Ribbons())
            {
                foreach (RibbonTab tab in ribbon.Tabs)
                {
                    GlobalTabItem globalTab = GlobalTabManager.FindTab(tab.Id);
                    if (globalTab != null && (!globalTab.CanCustomize))
                    {
                        continue;
                    }

                    FlowRibbonTab flowTab = tab as FlowRibbonTab;
                    if (flowTab != null && (flowTab.HasAvailablePanels == false))
                    {
                        continue;
                    }

                    if (!tab.Id.Contains("id_Tab3DA") && TabIsAvailable(tab) && (!tab.IsMergedContextualTab))
                    {
                        RibbonTabItemsData.Add(new RibbonTabItem(ribbon, tab));
                    }
                }
            }
        }

        /// <summary>
        /// With no target tab, the active tab of the active ribbon is chosen. If that tab is not in
        /// the combo, nothing is selected and the user list stays empty.
        /// </summary>
        private void InitialSelectTabToWorkon(RibbonTab tab)
        {
            if (tab == null)
            {
                tab = CommonPage.Instance.ActiveRibbon.ActiveTab;
            }

            RibbonTabItem item = RibbonTabItemsData.FindTab(tab);
            if (item != null)
                m_TabFilterCombo.SelectedItem = item;
        }

        /// <summary>
        /// Adds each macro as a button command under the Macros filter. The four arrays from
        /// GetAvailableMacros are read in parallel by index.
        /// </summary>
        private void PopulateMacros()
        {
            string strFilterMacros = (string)FindResource("CustomizeFilter_Macros");
            string[] macroNames;
            string[] macroIds;
            InvIntPtr[] hSmallIcons;
            InvIntPtr[] hLargeIcons;
            ContentUtil.RibbonTerm.GetAvailableMacros(out macroNames, out macroIds, out hSmallIcons, out hLargeIcons);

            var macroCount = macroNames.Length;
            for (int i = 0; i < macroCount; ++i)
            {
                RibbonItem item = new RibbonItem();
                item.Id = macroIds[i];
                item.Text = macroNames[i];
                item.Image = GetBitmapSourceFromHIcon(hSmallIcons[i].Pointer);
                item.LargeImage = GetBitmapSourceFromHIcon(hLargeIcons[i].Pointer);
                // The native icon handles are released as soon as the bitmap sources have been
                // made from them.
                hSmallIcons[i].Dispose();
                hLargeIcons[i].Dispose();

                InvFlowRibbonUtil.InitializeButton(item);

                AddItemToInvCommands(item, strFilterMacros, new InvFlowRibbonItemHost.NoneItemHost(item.Text));
            }
        }

        /// <summary>
        /// Adds iLogic rules and forms as commands. The id prefix "iLogic.Form:" puts an item under
        /// the Forms filter, and every other item goes under Rules.
        /// </summary>
        private void PopulateiLogicItems()
        {
            string strRuleString = (string)FindResource("CustomizeFilter_iLogicRules");
            string strFormString = (string)FindResource("CustomizeFilter_iLogicForms");
            List<string> itemNames;
            List<string> itemIds;
            List<InvIntPtr> hSmallIcons;
            List<InvIntPtr> hLargeIcons;
            ContentUtil.RibbonTerm.GetAvailableiLogicItems(out itemNames, out itemIds, out hSmallIcons, out hLargeIcons);

            var itemCount = itemNames.Count;
            for (int i = 0; i < itemCount; ++i)
            {
                RibbonItem item = new RibbonItem();
                item.Id = itemIds[i];
                item.Text = itemNames[i];
                item.Image = GetBitmapSourceFromHIcon(hSmallIcons[i].Pointer);
                item.LargeImage = GetBitmapSourceFromHIcon(hLargeIcons[i].Pointer);
                hSmallIcons[i].Dispose();
                hLargeIcons[i].Dispose();

                InvFlowRibbonUtil.InitializeButton(item);
                var strFilter = item.Id.StartsWith("iLogic.Form:") ? strFormString : strRuleString;

                AddItemToInvCommands(item, strFilter, new InvFlowRibbonItemHost.NoneItemHost(item.Text));
            }
        }

        /// <summary>
        /// Adds application-menu entries to the commands list. A top-level item with sub-items
        /// contributes only its sub-items, and a leaf item contributes itself. Each one must pass
        /// AppMenuItemIsAvailable.
        /// </summary>
        private void PopulateAppMenuItems()
        {
            string strAppMenu = (string)FindResource("CustomizeFilter_ApplicationMenu");
            var appMenuContent = ComponentManager.ApplicationMenu.MenuContent;
            foreach (RibbonItem menuItem in appMenuContent.Items)
            {
                if (!(menuItem is ApplicationMenuItem))
                {
                    continue;
                }
                if (!ItemIsAvailable(menuItem))
                {
                    continue;
                }
                ApplicationMenuItem appMenuItem = menuItem as ApplicationMenuItem;
                if (appMenuItem.HasItems)
                {
                    foreach (var item in appMenuItem.Items.OfType<ApplicationMenuItem>())
                    {
                        if (AppFileBrowser.AppMenuItemIsAvailable(item))
                        {
                            AddItemToInvCommands(item, strAppMenu, new InvFlowRibbonItemHost.AppMenuItemHost());
                        }
                    }
                }
                else
                {
                    if (AppFileBrowser.AppMenuItemIsAvailable(appMenuItem))
                    {
                        AddItemToInvCommands(menuItem, strAppMenu, new InvFlowRibbonItemHost.AppMenuItemHost());
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a combo entry back to the live tab through its ribbon id and tab id. Returns
        /// null if the ribbon or tab no longer exists, or if the tab is not an InvFlowRibbonTab.
        /// </summary>
        private InvFlowRibbonTab FindTab(RibbonTabItem item)
        {
            Autodesk.Ribbon.FlowRibbon.FlowRibbonControl ribbon = Autodesk.Ribbon.FlowRibbon.FlowRibbonControl.GetRibbonById(item.RibbonId);
            if (ribbon == null)
                return null;
            return ribbon.FindTab(item.TabId) as InvFlowRibbonTab;
        }

        /// <summary>
        /// Unlike AddRibbonCommands, this adds the command without checking for an equal command
        /// already in the list.
        /// </summary>
        private void AddItemToInvCommands(RibbonItem Item, String strFilter, InvFlowRibbonItemHost.InvFlowRibbonItemHostBase host)
        {
            InvCommand cmd = new InvCommand(Item, strFilter, host);
            if (!cmd.IsSeparator)
            {
                cmd.AddToolTip(strFilter, cmd.DisplayText);
            }
            InvCommandsData.Add(cmd);
        }

        /// <summary>
        /// Separators never count as available. Every other item is checked with InvControls.
        /// </summary>
        private bool ItemIsAvailable(RibbonItem Item)
        {
            if (Item is RibbonSeparator)
            {
                return false;
            }

            return InvControls.GetItemAvailable(Item);
        }

        /// <summary>
        /// The &amp;&amp; is evaluated before the ||, so every tab passes except the two Vault
        /// tabs, and those pass only while they are visible.
        /// </summary>
        private bool TabIsAvailable(RibbonTab tab)
        {
            return (tab.Id != "id_TabVault") && (tab.Id != "id_TabVault_Upgrade") || tab.IsVisible;
        }

        // Fill Commands List select filter = "All Tabs"
        private void FillAllTabCommands(RibbonTab Tab, String strAllTabFilter, String strCurrentTabFilter)
        {
            foreach (RibbonPanel panel in Tab.Panels)
            {
                if (panel is InvFlowRibbonCustomPanel)
                    continue;
                bool bSlideoutBegan = false;
                AddRibbonCommands(panel.Source.Items, panel, strAllTabFilter, strCurrentTabFilter, ref bSlideoutBegan);
            }
        }

        /// <summary>
        /// Walks a panel's items recursively and adds each visible command to InvCommandsData. Each
        /// command is tagged with the tab filter names, plus the flyout or slideout groups where
        /// they apply. A command equal to one already present is not added again. Instead its
        /// groups and a tooltip line are merged into the existing entry.
        /// </summary>
        private void AddRibbonCommands(RibbonItemCollection Items, RibbonPanel Panel, String strAllTabFilter, String strCurrentTabFilter, ref bool bSlideoutBegan)
        {
            string strFlyoutItemsFilter = (string)FindResource("CustomizeFilter_CommandsInFlyout");
            string strFlyoutFilter = (string)FindResource("CustomizeFilter_CommandsInSlideouts");
            InvCommands commandData = InvCommandsData;
            foreach (RibbonItem Item in Items)
            {
                if (!ItemIsAvailable(Item))
                {
                    continue;
                }

                InvFlowRibbonMenuItem flowMenuItem = Item as InvFlowRibbonMenuItem;
                if ((flowMenuItem != null) && (flowMenuItem.AllowCustomized == false))
                {
                    continue;
                }

                // Everything after a panel break is in the slideout part of the panel. The flag is
                // passed by ref, so it stays set for items in nested collections and for the rest
                // of the panel.
                if (Item is RibbonPanelBreak)
                {
                    bSlideoutBegan = true;
                }

                // Containers such as split buttons or rows are not added themselves. Only their
                // leaf items become commands.
                RibbonItemCollection child = InvChildItems.GetChildItems(Item);
                if (child != null)
                {
                    AddRibbonCommands(child, Panel, strAllTabFilter, strCurrentTabFilter, ref bSlideoutBegan);
                    continue;
                }
                // Items with neither a name nor an image cannot be shown in the list, so they are
                // skipped.
                if (Item.Name == null && Item.Image == null)
                {
                    continue;
                }

                InvCommand newCmd = new InvCommand(Item, strAllTabFilter, new InvFlowRibbonItemHost.PanelItemHost(Panel));

                if (strCurrentTabFilter != "")
                {
                    newCmd.CommandGroups.Add(strCurrentTabFilter);
                }

                InvFlowRibbonCommandItem commandItem = Item as InvFlowRibbonCommandItem;
                if ((commandItem != null) && commandItem.FlyoutItem)
                {
                    newCmd.CommandGroups.Add(strFlyoutItemsFilter);
                }

                if (bSlideoutBegan)
                {
                    newCmd.CommandGroups.Add(strFlyoutFilter);
                }

                bool bAdded = true;
                InvCommand pruneCmd = null;
                // The check uses InvCommand.Equals, so the same command reached from several tabs
                // or panels ends up as one entry.
                foreach (InvCommand cmd in commandData)
                {
                    if (cmd.Equals(newCmd))
                    {
                        pruneCmd = cmd;
                        bAdded = false;
                        break;
                    }
                }

                if (bAdded)
                {
                    commandData.Add(newCmd);
                }
                else
                {
                    // there is the cmd already added, mark the command dependency for that item.
                    // because we don't want to add new item, just add dependency marker.
                    foreach (string group in newCmd.CommandGroups)
                    {
                        if (pruneCmd.CommandGroups.Contains(group) == false)
                        {
                            pruneCmd.CommandGroups.Add(group);
                        }
                    }
                    // the original Tab might be inacessible, So also add dependence to the current ribbon.
                    pruneCmd.CommandGroups.Add(strAllTabFilter);
                }

                if (newCmd.IsSeparator)
                {
                    // no more processing for separator
                    return;
                }
                if (pruneCmd != null)
                {
                    //if the item exists, don't add tooltip to the old item so old ribbon item tooltip won't be overwritten.
                    pruneCmd.AddToolTip(strAllTabFilter, Panel.Source.Title, newCmd.DisplayText);
                }
                else
                {
                    // The tooltip records the filter and panel title where the command was found.
                    newCmd.AddToolTip(strAllTabFilter, Panel.Source.Title, newCmd.DisplayText);
                }
            }
        }

        /// <summary>
        /// The collections below are XAML resources looked up on every access. The list views bind
        /// to these same objects, so changing them updates the UI.
        /// </summary>
        public InvCommands InvCommandsData
        {
            get { return (InvCommands)FindResource("m_InvCommands"); }
        }

        /// <summary>
        /// The right-hand list: the commands placed in the selected tab's custom panel, in panel
        /// order. It holds the same InvCommand objects as InvCommandsData, except for separators.
        /// </summary>
        public InvCommands CustomizeCommandData
        {
            get { return (InvCommands)FindResource("m_CustomizedCommands"); }
        }

        public CommandFilters CommandFiltersData
        {
            get { return (CommandFilters)FindResource("m_CommandFilters"); }
        }

        public RibbonTabItems RibbonTabItemsData
        {
            get { return (RibbonTabItems)FindResource("m_RibbonTabItems"); }
        }

        /// <summary>
        /// Page-wide unsaved-changes flag, false by default. DoApply does nothing while it is
        /// false.
        /// </summary>
        public static readonly DependencyProperty IsDirtyProperty = DependencyProperty.Register("IsDirty", typeof(bool), typeof(RibbonCustomizeDlg), new FrameworkPropertyMetadata(false));

        public bool IsDirty
        {
            get { return (bool)GetValue(IsDirtyProperty); }
            // Setting true marks only the selected tab as edited. Setting false clears the flag on
            // every tab. Either way the host is told, so it can enable or disable its OK button.
            // ApplyCustomPanels and ExportToXmlString rely on these per-tab flags.
            set
            {
                SetValue(IsDirtyProperty, value);

                // everything is dirty
                if (value)
                {
                    if (ActiveRibbonTabItem != null)
                    {
                        ActiveRibbonTabItem.IsDirty = true;
                    }
                }
                // Not dirty. so clear dityFlag
                else
                {
                    foreach (RibbonTabItem item in RibbonTabItemsData)
                    {
                        item.IsDirty = false;
                    }
                }

                // show OK button when page gets opened
                ContentUtil.RibbonMessageHandler.CustomizationSetDirty(m_CustomizationWndParent, value);
            }
        }

        public RibbonTabItem ActiveRibbonTabItem
        {
            get { return m_TabFilterCombo.SelectedItem as RibbonTabItem; }
        }

        /// <summary>
        /// Re-filters the command list and scrolls back to its first row.
        /// </summary>
        private void OnFilterChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // Filter Command List
            FilterData();

            if (m_CommandsListView != null && m_CommandsListView.Items != null && m_CommandsListView.Items.Count > 0)
                m_CommandsListView.ScrollIntoView(m_CommandsListView.Items[0]);
        }

        /// <summary>
        /// Switches the user list to another tab. The tab being left is first stored in
        /// m_cacheImported. Then the new tab's panel is loaded from the cache or, failing that,
        /// from the live custom panel. This order matters: reversed, the old tab's edits would be
        /// lost when the list is refilled.
        /// </summary>
        private void OnRibbonTabItemChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems != null && e.RemovedItems.Count > 0)
            {
                RibbonTabItem item = e.RemovedItems[0] as RibbonTabItem;
                if (item != null)
                {
                    //Sync with _cache
                    CacheUserCommands(item);
                }
            }
            // The display flags live on InvCommand objects shared between tabs, so they are reset
            // before the next tab's cached values are put on them.
            ClearCustomPropertiesForUserCommands();

            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                RibbonTabItem item = e.AddedItems[0] as RibbonTabItem;
                if (item != null)
                {
                    // CreateCacheFromCustomPanel is tried only when the tab has no cache yet. It
                    // adds a cache entry when the tab already has a custom panel on the ribbon.
                    if (ExistsCache(item) || CreateCacheFromCustomPanel(item))
                        FillUserCommandsListBoxWithCache(item);
                    else
                    {
                        CustomizeCommandData.Clear();
                    }
                }
            }
            else
            {
                CustomizeCommandData.Clear();
            }

            // Filter Command List after load
            FilterData();
        }

        /// <summary>
        /// Resets the large-button and show-text flags on every command in the user list. Any
        /// exception is ignored.
        /// </summary>
        private void ClearCustomPropertiesForUserCommands()
        {
            try
            {
                foreach (InvCommand cmd in CustomizeCommandData)
                {
                    cmd.ShowLargeButton = false;
                    cmd.ShowText = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Installs a view filter on the commands list. Separators always show. A command shows
        /// only if it is not already in the user list and belongs to the selected filter group. The
        /// user list is read each time the filter runs, not when the filter is built.
        /// </summary>
        private void FilterData()
        {
            if (InvCommandsData != null)
            {
                ICollectionView viewSource = CollectionViewSource.GetDefaultView(InvCommandsData);

                if (viewSource != null)
                {
                    var filterItem = (CommandFilter)m_CommandFilterCombo.SelectedItem;
                    var strType = filterItem.FilterName;
                    string strAllCommands = (string)FindResource("CustomizeFilter_AllCommands");
                    if (strType != strAllCommands)
                    {
                        viewSource.Filter = (object item) => {
                            InvCommand cmd = (InvCommand)item;
                            if (cmd.IsSeparator)
                            {
                                return true;
                            }
                            bool bAdd = !CustomizeCommandData.Contains(cmd);
                            // Example: with filter "Sketch Tab" selected, a command whose groups
                            // are ["Sketch Tab", "Flyouts"] shows unless it is already in the user
                            // list.
                            return cmd.CommandGroups.Exists((string str) => { return str == strType && bAdd; });
                        };
                    }
                    else
                    {
                        viewSource.Filter = (object item) => {
                            InvCommand cmd = (InvCommand)item;
                            if (cmd.IsSeparator)
                            {
                                return true;
                            }
                            bool bAdd = !CustomizeCommandData.Contains(cmd);
                            // Exists returns false on an empty list, so under "All Commands" a
                            // command with no groups stays hidden.
                            return cmd.CommandGroups.Exists((string str) => { return bAdd; });
                        };
                    }
                }
            }
        }

        private void OnAddCommand(object sender, System.Windows.RoutedEventArgs e)
        {
            AddSelectedToUserCommands();
        }

        private void OnRemoveCommand(object sender, System.Windows.RoutedEventArgs e)
        {
            RemoveSelectedFromUserCommands();
        }

        /// <summary>
        /// Inserts the commands selected on the left into the user list, just after the last
        /// selected user command, or at the end when nothing is selected. Example: with five user
        /// commands and index 2 selected last, insertion starts at index 3.
        /// </summary>
        private void AddSelectedToUserCommands()
        {
            if (CustomizeCommandData != null)
            {
                int insertionPoint = CustomizeCommandData.Count;
                if (m_UserCommandsListView.SelectedItems.Count > 0)
                {
                    InvCommand item = m_UserCommandsListView.SelectedItems[m_UserCommandsListView.SelectedItems.Count - 1] as InvCommand;
                    if (item != null)
                    {
                        insertionPoint = 1 + CustomizeCommandData.IndexOf(item);
                    }
                }

                m_UserCommandsListView.SelectedItems.Clear();
                foreach (InvCommand item in m_CommandsListView.SelectedItems)
                {
                    // Separators are copied so that the separator entry stays in the commands list
                    // and the panel can hold several separators. Other commands go in as the same
                    // object, so FilterData then hides them on the left.
                    InvCommand newItem = item.IsSeparator ? InvCommand.CreateSeparator() : item;
                    CustomizeCommandData.Insert(insertionPoint++, newItem);
                    m_UserCommandsListView.SelectedItems.Add(newItem);
                }

                // The index is read before re-filtering. After the added rows disappear, the row
                // that moves up into that position gets selected, so repeated adds walk down the
                // list.
                int lastSelectionIndex = m_CommandsListView.SelectedIndex;
                UpdateMoveButtonUI();
                FilterData();

                IsDirty = true;

                // should select next item
                if (lastSelectionIndex >= m_CommandsListView.Items.Count)
                {
                    lastSelectionIndex = m_CommandsListView.Items.Count - 1;
                }

                if (lastSelectionIndex >= 0)
                {
                    m_CommandsListView.SelectedIndex = lastSelectionIndex;
                }
            }
        }

        private void RemoveSelectedFromUserCommands()
        {
            if (CustomizeCommandData != null && CustomizeCommandData.Count > 0)
            {
                // The selection is copied because removing items from the bound collection changes
                // SelectedItems while it is being looped over.
                InvCommands selectionCopy = new InvCommands();
                foreach (InvCommand item in m_UserCommandsListView.SelectedItems)
                {
                    selectionCopy.Add(item);
                }

                foreach (InvCommand item in selectionCopy)
                {
                    CustomizeCommandData.Remove(item);
                }
                UpdateMoveButtonUI();
                FilterData();
                IsDirty = true;

                // clear commands list, re-select the removed command
                m_CommandsListView.SelectedItems.Clear();
                // The removed commands show again on the left after FilterData and are selected
                // there. Separators are skipped because they were copies.
                foreach (InvCommand item in selectionCopy)
                {
                    if (!item.IsSeparator)
                    {
                        m_CommandsListView.SelectedItems.Add(item);
                    }
                }
            }
        }

        private void OnMouseDoubleClickCommandsList(object sender, MouseButtonEventArgs e)
        {
            if (e != null && e.ChangedButton == MouseButton.Left)
            {
                var fElement = e.OriginalSource as FrameworkElement;
                if (fElement != null && fElement.DataContext != null && fElement.DataContext is InvCommand)
                {
                    AddSelectedToUserCommands();
                }
            }
        }

        private void OnMouseDoubleClickUserCommandsList(object sender, MouseButtonEventArgs e)
        {
            if (e != null && e.ChangedButton == MouseButton.Left)
            {
                var fElement = e.OriginalSource as FrameworkElement;
                if (fElement != null && fElement.DataContext != null && fElement.DataContext is InvCommand)
                {
                    RemoveSelectedFromUserCommands();
                }
            }
        }

        private void OnUserCommandsListSelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            UpdateMoveButtonUI();
        }

        /// <summary>
        /// Move buttons work on exactly one selected item in a list of two or more. Up is disabled
        /// on the first row and Down on the last row.
        /// </summary>
        private void UpdateMoveButtonUI()
        {
            if (CustomizeCommandData.Count < 2 || m_UserCommandsListView.SelectedItems.Count != 1)
            {
                m_MoveCommandUpButton.IsEnabled = false;
                m_MoveCommandDownButton.IsEnabled = false;
                return;
            }

            if (m_UserCommandsListView.SelectedIndex == 0)
            {
                if (m_MoveCommandUpButton.IsEnabled)
                {
                    m_MoveCommandUpButton.IsEnabled = false;
                }
            }
            else if (!m_MoveCommandUpButton.IsEnabled)
            {
                m_MoveCommandUpButton.IsEnabled = true;
            }

            if (m_UserCommandsListView.SelectedIndex == m_UserCommandsListView.Items.Count - 1)
            {
                if (m_MoveCommandDownButton.IsEnabled)
                {
                    m_MoveCommandDownButton.IsEnabled = false;
                }
            }
            else if (!m_MoveCommandDownButton.IsEnabled)
            {
                m_MoveCommandDownButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Moves the first selected command up one place. Index 0 is left as it is.
        /// </summary>
        private void OnMoveCommandUp(object sender, System.Windows.RoutedEventArgs e)
        {
            if (CustomizeCommandData != null && CustomizeCommandData.Count > 0 && m_UserCommandsListView.SelectedItems.Count > 0)
            {
                int index = CustomizeCommandData.IndexOf((InvCommand)m_UserCommandsListView.SelectedItems[0]);

                if (index > 0)
                {
                    CustomizeCommandData.Move(index, index - 1);
                    UpdateMoveButtonUI();
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Moves the first selected command down one place. The last index is left as it is.
        /// </summary>
        private void OnMoveCommandDown(object sender, System.Windows.RoutedEventArgs e)
        {
            if (CustomizeCommandData != null && CustomizeCommandData.Count > 0 && m_UserCommandsListView.SelectedItems.Count > 0)
            {
                int index = CustomizeCommandData.IndexOf((InvCommand)m_UserCommandsListView.SelectedItems[0]);

                if (index < CustomizeCommandData.Count - 1)
                {
                    CustomizeCommandData.Move(index, index + 1);
                    UpdateMoveButtonUI();
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Records each tab's visibility by id, so ApplyImportsToRibbon can put it back after
        /// resetting the ribbon.
        /// </summary>
        private void CacheRibbonTabsVisibility(InvFlowRibbonControl ribbon, ref Dictionary<string, bool> tabsVisibility)
        {
            if (ribbon != null)
            {
                foreach (var tab in ribbon.Tabs)
                {
                    tabsVisibility.Add(tab.Id, tab.IsVisible);
                }
            }
        }

        /// <summary>
        /// Only tabs with a recorded id are changed. Tabs created by the reset keep their own
        /// visibility.
        /// </summary>
        private void RestoreRibbonTabsVisibility(InvFlowRibbonControl ribbon, Dictionary<string, bool> tabsVisibility)
        {
            if (ribbon != null)
            {
                foreach (var tab in ribbon.Tabs)
                {
                    bool isVisible;
                    if (tab.Id != null && tabsVisibility.TryGetValue(tab.Id, out isVisible))
                    {
                        tab.IsVisible = isVisible;
                    }
                }
            }
        }

        /// <summary>
        /// Parses the XML into cache entries and loads them into the page. Any exception, or a null
        /// result, makes it return false and leaves the page as it was.
        /// </summary>
        private bool ImportFromXmlString(string xmlString)
        {
            try
            {
                List<CacheBase> importTemp = InvRibbonPersistMgr.Instance.CacheRibbonCustomizationFromXmlString(xmlString);
                if (importTemp != null)
                {
                    ImportFromCache(importTemp);
                    m_customizationImported = xmlString;
                    return true;
                }
            }
            catch (System.Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// The imported entries replace any cache built from tab switches. The user list and
        /// filters are refreshed for the selected tab, and the page is marked dirty so Apply will
        /// run.
        /// </summary>
        private void ImportFromCache(List<CacheBase> importTemp)
        {
            m_bImported = true;
            m_cacheImported = importTemp;

            // update UI.
            FillUserCommandsListBoxWithCache(ActiveRibbonTabItem);

            UpdateMoveButtonUI();
            FilterData();
            IsDirty = true;
        }

        /// <summary>
        /// Writes a full customization document. The selected tab's edits are stored in the cache
        /// first. Custom-panel entries for tabs that were not edited are then removed. Next the QAT
        /// and ribbon customization of every ribbon are written into a temporary XML document,
        /// which is serialized and then released.
        /// </summary>
        private string ExportToXmlString()
        {
            RibbonTabItem item = m_TabFilterCombo.SelectedItem as RibbonTabItem;
            if (item != null && item.IsDirty)
            {
                CacheUserCommands(item);
            }

            foreach (RibbonTabItem tabItem in RibbonTabItemsData)
            {
                // prune _cache When necessary
                if (!tabItem.IsDirty)
                {
                    // Only tabs flagged dirty keep their panel entries in the list passed to
                    // SaveRibbonCustomization.
                    CustomPanelCache cache = FindCustomPanelCache(tabItem.RibbonId);
                    if (cache != null)
                    {
                        cache.RemoveCustomPanel(tabItem.TabId);
                    }
                }
            }

            string strInventorVersion = "";

            try
            {
                // The current QAT states are saved before GetQatSource is read for each ribbon.
                QATUtil.SaveCurrentQATStates();
                ContentUtil.RibbonMessageHandler.GetInventorVersion(ref strInventorVersion);
                InvRibbonPersistMgr.Instance.CreateXmlDocument(strInventorVersion);

                foreach (Autodesk.Inventor.InvAIRLookResources.InvFlowRibbonControl ribbon in FlowRibbonControl.Ribbons())
                {
                    var qatSource = QATUtil.GetQatSource(ribbon.Id);
                    InvRibbonPersistMgr.Instance.SaveQATState(qatSource, ribbon.Id, QATUtil.QATPersistentSource);
                    InvRibbonPersistMgr.Instance.SaveRibbonCustomization(ribbon, qatSource, m_cacheImported);
                }

                string result = InvRibbonPersistMgr.Instance.SaveXMLDocumentToXmlString();

                InvRibbonPersistMgr.Instance.DestroyXmlDocument();
                return result;
            }
            catch (System.Exception)
            {
            }
            return "";
        }

        /// <summary>
        /// Returns the first CustomPanelCache for the ribbon, or null. If m_cacheImported is null
        /// or has no match, the query throws, and the catch turns that into null.
        /// </summary>
        private CustomPanelCache FindCustomPanelCache(string ribbonId)
        {
            try
            {
                var _item = from x in m_cacheImported where x is CustomPanelCache && string.Equals(x.RibbonId, ribbonId) select x;
                return _item.First() as CustomPanelCache;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the user list from the cached panel of the given tab. Cached ids are matched to
        /// existing InvCommandsData objects, and ids with no match are dropped. The cached
        /// large-button and show-text choices are copied onto the matched objects.
        /// </summary>
        private void FillUserCommandsListBoxWithCache(RibbonTabItem tabItem)
        {
            // Null if we have no importation or customization
            if (m_cacheImported == null)
            {
                // With no cache at all, the user list is left as it is and not cleared.
                return;
            }

            CustomizeCommandData.Clear();

            if (tabItem == null)
            {
                return;
            }

            CustomPanelCache _cache = FindCustomPanelCache(tabItem.RibbonId);
            if (_cache != null)
            {
                var items = _cache.GetCustomPanelItems(tabItem.TabId);
                if (items != null)
                {
                    foreach (CustomPanelItem item in items)
                    {
                        InvCommand cmd = null;
                        if (item.IsSeparator)
                        {
                            cmd = InvCommand.CreateSeparator();
                        }
                        else
                        {
                            foreach (InvCommand c in InvCommandsData)
                            {
                                if (!c.IsSeparator && string.Equals(c.CommandItem.Id, item.Id))
                                {
                                    cmd = c;
                                    break;
                                }
                            }
                        }
                        if (cmd != null)
                        {
                            cmd.ShowLargeButton = item.ShowLargeButton;
                            cmd.ShowText = item.ShowText;
                            CustomizeCommandData.Add(cmd);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the tab's entry in its ribbon's CustomPanelCache with the current user list,
        /// creating the list or the ribbon's cache entry if needed. Only the first 75 non-separator
        /// commands are stored. Separators are stored until that limit is reached.
        /// </summary>
        private void CacheUserCommands(RibbonTabItem tabItem)
        {
            if (tabItem == null)
            {
                return;
            }

            CustomPanelCache _cache = null;
            if (m_cacheImported == null)
            {
                m_cacheImported = new List<CacheBase>();
            }
            else
            {
                _cache = FindCustomPanelCache(tabItem.RibbonId);
            }
            if (_cache != null)
            {
                _cache.RemoveCustomPanel(tabItem.TabId);
            }

            if (_cache == null)
            {
                _cache = new CustomPanelCache(tabItem.RibbonId);
                m_cacheImported.Add(_cache);
            }
            _cache.CreateEmptyCache(tabItem.TabId);

            InvCommands cmds = CustomizeCommandData;

            // The warning is shown before truncating, so the user is told that commands past the
            // limit will not be kept.
            CustomPanel_ExceedMaxItemsPrompt(cmds);
            int lCount = 0;

            foreach (InvCommand cmd in cmds)
            {
                // Example: with 80 commands, the loop returns when it reaches the 76th, so
                // commands 76 to 80, and any separators between them, are not stored.
                if (lCount == m_nCustomPanelMaxItemCount)
                {
                    return;
                }
                if (cmd.NotSeparator)
                {
                    _cache.Cache(tabItem.TabId, cmd.CommandItem.Id, cmd.ShowLargeButton, cmd.ShowText, cmd.OriginalItemHost);
                    lCount++;
                }
                else
                {
                    _cache.CacheSeparator(tabItem.TabId);
                }
            }
        }

        /// <summary>
        /// Builds a cache entry for a tab from the custom panel already on the live ribbon. Returns
        /// false when the tab, the panel or its FlowRibbonPanelSource is missing. Items whose id
        /// matches no known command are removed from the panel's items after the scan.
        /// </summary>
        private bool CreateCacheFromCustomPanel(RibbonTabItem tabItem)
        {
            InvFlowRibbonTab tab = FindTab(tabItem);
            if (tab == null)
                return false;
            InvFlowRibbonPanel panel = tab.GetCustomizedUserPanel();
            if (panel == null)
                return false;
            FlowRibbonPanelSource panelSource = panel.Source as FlowRibbonPanelSource;
            if (panelSource == null)
                return false;

            CustomPanelCache _cache;
            if (m_cacheImported == null)
            {
                m_cacheImported = new List<CacheBase>();
                _cache = new CustomPanelCache(tabItem.RibbonId);
                m_cacheImported.Add(_cache);
            }
            else
            {
                _cache = FindCustomPanelCache(tabItem.RibbonId);
                if (_cache != null)
                {
                    // Any stale entry for this tab is removed first, so the scan below writes the
                    // panel again from scratch.
                    _cache.RemoveCustomPanel(tabItem.TabId);
                }
                else
                {
                    _cache = new CustomPanelCache(tabItem.RibbonId);
                    m_cacheImported.Add(_cache);
                }
            }

            List<RibbonItem> processedPlaceholderItems = new List<RibbonItem>();
            List<RibbonItem> unkownItems = new List<RibbonItem>();
            for (int i = 0; i < panelSource.OriginalItems.Count; ++i)
            {
                RibbonItem item = panelSource.OriginalItems[i];

                RibbonItemSize size;
                // A placeholder stands for a hosted item and carries its actual size. The hosted
                // item is cached in the placeholder's position and recorded, so if it appears
                // again later in the list it is skipped.
                if (item is FlowRibbonPlaceHolder)
                {
                    size = ((FlowRibbonPlaceHolder)item).ActualRibbonItemSize;
                    item = ((FlowRibbonPlaceHolder)item).ActualFlowItem.HostedRibbonItem;

                    // Note: Existing ribbon item may be duplicate, here we are assuming each item is duplicate.
                    //       so mark every processed item.
                    processedPlaceholderItems.Add(item);
                }
                else
                {
                    if(processedPlaceholderItems.Contains(item))
                    {
                        // already cached through its placeholder.
                        continue;
                    }
                    size = item.Size;
                }

                if (item is RibbonSeparator)
                {
                    _cache.CacheSeparator(tabItem.TabId);
                }
                else if (item.Name != null || item.Image != null)
                {
                    InvCommand customCmd = null;
                    try
                    {
                        // First throws when no command has this id. The item then goes on the
                        // unknown list and is not cached.
                        customCmd = (from x in InvCommandsData where string.Equals(x.CommandItem.Id, item.Id) select x).First();
                    }
                    catch
                    {
                        unkownItems.Add(item);
                        continue;
                    }
                    if (customCmd != null)
                    {
                        // The item's size is stored as the large-button flag: Large becomes true,
                        // any other size false.
                        _cache.Cache(tabItem.TabId, item.Id, size == RibbonItemSize.Large, item.ShowText, customCmd.OriginalItemHost);
                    }
                }
            }

            // remove the unknown items
            foreach (var item in unkownItems)
            {
                // the reason here to do we should not remove during the loop is due to extension issue.
                // we assume panelSource.OriginalItems is valid source for us to enumerate iteratively.
                // so modifying that list may have unknown behaviors. so we delay them till now.
                panelSource.OriginalItems.Remove(item);
            }
            return true;
        }
        
        /// <summary>
        /// True only when this tab's ribbon has a CustomPanelCache holding items for this tab.
        /// </summary>
        private bool ExistsCache(RibbonTabItem item)
        {
            if (m_cacheImported == null)
            {
                return false;
            }
            CustomPanelCache _cache = FindCustomPanelCache(item.RibbonId);
            if (_cache == null)
            {
                return false;
            }
            return _cache.GetCustomPanelItems(item.TabId) != null;
        }

        /// <summary>
        /// Saves the page's changes to the ribbon, but only if something changed. The selected tab
        /// is cached first, so edits not yet stored by a tab switch are included. The import path
        /// or the custom-panel path then runs, and all cached state is discarded. Setting IsDirty
        /// false runs last, because ApplyCustomPanels reads the per-tab dirty flags.
        /// </summary>
        private void DoApply()
        {
            if (!IsDirty)
            {
                return;
            }

            // cache last selection
            CacheUserCommands(ActiveRibbonTabItem);

            // Apply imported content or user customization.
            if (m_bImported)
            {
                ApplyImportsToRibbon();
                m_bImported = false;
            }
            else
            {
                ApplyCustomPanels();
            }
            
            // cleanup data
            m_cacheImported = null;
            m_customizationImported = null;
            IsDirty = false;
        }

        /// <summary>
        /// Applies the imported QAT state of the current ribbon. It also refreshes the live QAT
        /// from the cached states, because applying the cache alone does not change the QAT object
        /// in use.
        /// </summary>
        private void ApplyImportsToCurrentQAT(QATStateCache cache)
        {
            // it is our assumption that this cache is targeting the Current Ribbon since we can't find any.
            // and that we should use the imported setting if this situation occur.
            // Note: it cannot be null since there is no point to import a QAT state if it is null.
            if (cache != null)
            {
                cache.ApplyChanges();

                // the cached state doesn't reflect to the actual Qat Object that is being used.
                // so we have to use the cacheData to initialize the source again.
                QATUtil.UpdateCurrentQATFromCachedStates();
            }
        }

        /// <summary>
        /// Applies imported QAT states after the ribbon has been rebuilt. The current ribbon's
        /// state goes through ApplyImportsToCurrentQAT, and other ribbons have their QAT source
        /// fetched again so their new state is cached for the next save.
        /// </summary>
        private void ApplyImportsToQAT(IEnumerable<QATStateCache> states)
        {
            // process QAT since it is UI dependent (like command availability), so delay it till the end.
            // this startupInit is supposed to be processed already.
            var currentRibbonId = FlowRibbonControl.CurrentRibbon().Id;

            foreach (QATStateCache cache in states)
            {
                if (cache.RibbonId == currentRibbonId)
                {
                    ApplyImportsToCurrentQAT(cache);
                    continue;
                }

                cache.ApplyChanges();
                // Already called the SaveCurrentQatState() so We don't really need am iteration to cache the currenmt QATState.
                // For other Ribbon like Vault etc... we have to fetch the QAT source and cache its current QAT state since we are about
                // to persist that QAT state when we Save / Publish the ribbon.
                QATUtil.GetQatSource(cache.RibbonId, null, true);
            }
        }

        /// <summary>
        /// Replays an imported customization. The steps run in order: save the tab visibility and
        /// appearance mode, reset the ribbon, apply the non-QAT cache entries, reload macro
        /// commands, fill the customized panels, restore visibility and appearance, apply the QAT
        /// states, then reload settings and customization from the imported XML and fire the
        /// initialized event.
        /// </summary>
        private void ApplyImportsToRibbon()
        {
            if (m_cacheImported == null)
            {
                return;
            }

            var ribbon = CommonPage.Instance.ActiveRibbon; // Current Ribbon
            Dictionary<string, bool> tabsVisibility = new Dictionary<string, bool>();
            // Visibility is recorded only for the active ribbon. Tabs on other ribbons keep
            // whatever the reset and import give them.
            CacheRibbonTabsVisibility(ribbon, ref tabsVisibility);

            var ribbonMode = FlowRibbonControl.GetRibbonAppearance();

            // Reset the ribbon Iterface before apply any caches.
            CommonPage.Instance.RestoreRibbonInterface(false, false, false, true);

            List<QATStateCache> qatToApply = m_cacheImported.OfType<QATStateCache>().ToList();
            // QAT entries are split off and applied only after the ribbon has been rebuilt, so
            // they do not run with the other entries.
            m_cacheImported.RemoveAll(x => x is QATStateCache);

            foreach (var item in m_cacheImported)
            {
                item.ApplyChanges();
            }

            // Update the macro commands
            macro.MacroCmdsUtil.Instance.LoadAllPanelsCommands();

            // populate the customized panel with its FlowItems
            foreach (var ribbonControl in FlowRibbonControl.Ribbons().OfType<InvFlowRibbonControl>())
            {
                ribbonControl.UpdateItemsInCustomizedPanel();
            }

            // initialize user customized interface.
            RestoreRibbonTabsVisibility(ribbon, tabsVisibility);

            FlowRibbonControl.SetRibbonAppearance(ribbonMode);

            ApplyImportsToQAT(qatToApply);
           
            // Reset the UI (CommandInterfaces Restored), so let's reinitialize it with the New Apperance Mode.
            XmlDocument doc = null;
            // The imported XML is parsed again here. If it is missing or fails to parse, doc stays
            // null and is passed as null to the two loaders below.
            if (!string.IsNullOrEmpty(m_customizationImported))
            {
                doc = new XmlDocument();
                try
                {
                    doc.InnerXml = m_customizationImported;
                }
                catch (System.Exception e)
                {
                    doc = null; // set to null so we know it is not a valid xml anymore.
                    AssertUtil.WriteLine(e.Message);
                }
            }

            // load ribbon appearance and exising steering orientation
            InvRibbonPersistMgr.Instance.LoadRibbonSettings(doc);

            // Restore the Ribbon Interface
            CommonPage.Instance.InitializeRibbonCustomization(doc);
            RibbonEvents.Instance.Fire_RibbonInitialized();
        }

        /// <summary>
        /// Updates the live custom panel of a tab that was edited, and leaves unedited tabs alone.
        /// When the ribbon has no cache entry, or the cache reports it could not apply a panel for
        /// this tab, the tab's custom panel is hidden, unfloated and removed. Otherwise its items
        /// are refreshed and the ribbon reflows it.
        /// </summary>
        private void ApplyCustomPanel(RibbonTabItem item)
        {
            if (item.IsDirty) 
            {
                InvFlowRibbonTab tab = FindTab(item);
                if (tab == null)
                {
                    return;
                }

                CustomPanelCache _cache = FindCustomPanelCache(item.RibbonId);
                if (_cache != null)
                {
                    if (!_cache.ApplyCustomPanel(item.TabId))
                    {
                        // If the target tab has a custom panel, then destroy it.
                        InvFlowRibbonCustomPanel customPanel = tab.GetCustomizedUserPanel();
                        if (customPanel != null)
                        {
                            customPanel.IsVisible = false;
                            customPanel.IsFloating = false;
                            tab.Panels.Remove(customPanel);
                        }
                    }
                    else
                    {
                        InvFlowRibbonCustomPanel customPanel = tab.GetCustomizedUserPanel();
                        if (customPanel != null)
                        {
                            customPanel.UpdateItems(true);
                            FlowRibbonControl ribbon = tab.RibbonControl as FlowRibbonControl;
                            if (ribbon != null)
                                ribbon.ReflowPanel(customPanel);
                        }
                    }
                }
                else
                {
                    // Destroy the customized panel.
                    InvFlowRibbonCustomPanel customPanel = tab.GetCustomizedUserPanel();
                    if (customPanel != null)
                    {
                        customPanel.IsVisible = false;
                        customPanel.IsFloating = false;
                        tab.Panels.Remove(customPanel);
                    }
                }
            }
        }

        /// <summary>
        /// Runs ApplyCustomPanel for every tab in the combo, then reloads the macro commands for
        /// all panels.
        /// </summary>
        private void ApplyCustomPanels()
        {
            foreach (RibbonTabItem item in RibbonTabItemsData)
            {
                ApplyCustomPanel(item);
            }

            // Update MacroCommandManager
            macro.MacroCmdsUtil.Instance.LoadAllPanelsCommands();
        }

        /// <summary>
        /// Inform user if there are too many items in a custom panel
        /// </summary>
        /// <param name="cmds"> a collection of commands that are going to be pushed into a custom ribbon panel</param>
        private static void CustomPanel_ExceedMaxItemsPrompt(InvCommands cmds)
        {
            // Separators do not count toward the limit. For example, 78 entries with 3 separators
            // count as 75, and no warning is shown.
            int lCount = cmds.Count;
            foreach (InvCommand cmd in cmds)
            {
                if (cmd.IsSeparator)
                {
                    lCount--;
                }
            }

            // Prompt user if exceeds max
            if (lCount > m_nCustomPanelMaxItemCount)
            {
                // Only a warning is shown. The list itself is not changed here.
                string strMessage = ResourceModules.StringResources["Error_75UserCommands"];
                string strTitle = ResourceModules.StringResources["Error_CustomizeUserCommands"];

                MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// Stretch the last column to fill the list view
        private void ListViewSizeChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // Sets the last column's width to the list width minus the other columns' widths.
            // Example: in a 400-pixel list with columns of 100 and 150, the last column becomes
            // 150.
            ListView lView = sender as ListView;
            if (lView != null)
            {
                GridView gView = lView.View as GridView;
                if (gView != null)
                {
                    double fWidth = 0;
                    for (int i = 0; i < (gView.Columns.Count - 1); i++)
                    {
                        fWidth += gView.Columns[i].ActualWidth;
                    }
                    gView.Columns[gView.Columns.Count - 1].Width = lView.ActualWidth - fWidth;
                }
            }
        }

        /// <summary>
        /// Any checkbox click in the user list marks the page dirty, so the selected tab is flagged
        /// as edited.
        /// </summary>
        private void CheckBox_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            IsDirty = true;
        }

        private void OnCommandHeaderClick(object sender, System.Windows.RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            // Normal is checked so that clicks on the padding header beyond the last column do not
            // change the sort.
            if (headerClicked != null && headerClicked.Role == GridViewColumnHeaderRole.Normal)
            {
                bSortAscending = !bSortAscending;
                SortCommands();
            }
        }

        /// <summary>
        /// Sorts with three keys: the separator always comes first, then display text in the
        /// current direction, then command id in ascending order as a tie-breaker.
        /// </summary>
        private void SortCommands()
        {
            ICollectionView viewSource = CollectionViewSource.GetDefaultView(InvCommandsData);

            if (viewSource != null)
            {
                viewSource.SortDescriptions.Clear();
                // Separator always sort first
                viewSource.SortDescriptions.Add(new SortDescription("IsSeparator", ListSortDirection.Descending));
                // Sort by user friendly name
                viewSource.SortDescriptions.Add(new SortDescription("DisplayText", bSortAscending ? ListSortDirection.Ascending : ListSortDirection.Descending));
                // Sort by internal command name (in order to have module items appear at tail)
                viewSource.SortDescriptions.Add(new SortDescription("CommandItem.Id", ListSortDirection.Ascending));
            }
        }

        /// <summary>
        /// Cached result of the iLogic check. Null means the check has not run yet.
        /// </summary>
        bool? _iLogicIsLoaded = null;
        private bool iLogicisLoaded
        {
            // Checks the loaded assemblies once per page for a name starting with
            // "Autodesk.iLogic". An assembly loaded after that first check is not seen.
            get
            {
                if (_iLogicIsLoaded is null)
                {
                    _iLogicIsLoaded = false;
                    var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    foreach (var assembly in assemblies)
                    {
                        if (assembly.GetName().Name.StartsWith("Autodesk.iLogic"))
                        {
                            _iLogicIsLoaded = true;
                            break;
                        }
                    }
                }
                return (bool)_iLogicIsLoaded;
            }
        }

        /// <summary>
        /// Removes filters whose name contains "iLogic", looking only at the first seven filter
        /// entries.
        /// </summary>
        private void RemoveiLogicFilters()
        {
            // remove iLogicForms & iLogicRules

            List<CommandFilter> filtersToRemove = new List<CommandFilter>();
            // Matches are collected first and removed afterwards, so the indexes stay valid while
            // the loop reads them.
            for (int index=0; index<7; index++)
            {
                CommandFilter filter = CommandFiltersData[index];
                if (filter.FilterName != null && filter.FilterName.Contains("iLogic"))
                {
                    filtersToRemove.Add(filter);
                }
            }

            foreach (CommandFilter filter in filtersToRemove)
            {
                CommandFiltersData.Remove(filter);
            }
        }
    }
}
