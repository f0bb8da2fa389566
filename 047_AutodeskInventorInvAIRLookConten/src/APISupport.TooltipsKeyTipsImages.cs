/*
 * Exposes ribbon customization operations to callers that identify things by ids: it caches
 * progressive tooltips per command name and applies them to customized items later, and it reads
 * and writes key tips, images, panel floating positions, contextual tab flags and display names.
 * GetRibbonItem is the shared lookup behind the per-item getters and setters. Which of its ribbon,
 * tab and panel ids are empty decides whether it searches the application menu, the quick access
 * toolbar, a tab, or a panel's controls. The shared tooltip cache is written only by the two
 * tooltip setters and read by UpdateRibbonToolTipForCustomizeItem and
 * IsRibbonToolTipForCustomizeItemCached. A nested factory marks each item it builds as
 * API-created, and a generic helper inserts items before or after a given id.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Autodesk.Ribbon.FlowRibbon;
using Autodesk.Windows;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Inventor.InvAIRLookResources.Util;
using Autodesk.Inventor.InvAIRLookContent.AppMenu;
using Autodesk.Inventor.InvRibbonUIResources;
using Autodesk.Windows.ToolBars;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public partial class APISupport
    {
        /// <summary>
        /// Builds a progressive tooltip from an icon handle and stores it in the shared cache under
        /// the command name. Nothing is applied to the ribbon here;
        /// UpdateRibbonToolTipForCustomizeItem does that later. A zero handle gives a tooltip with
        /// no expanded image, and a handle that can't be converted returns false and leaves the
        /// cache unchanged.
        /// </summary>
        public bool SetRibbonItemProgressiveTooltipByInternalName(string strInternalCmdName, string strTitle, string strContent, string strShortcut, string strExpandedContent, bool IsProgressive, nint hExpandedImage, string strVideoUri)
        {
            BitmapSource bitmapSource = null;
            if (hExpandedImage != IntPtr.Zero)
            {
                try
                {
                    // Any exception from the conversion counts as failure, so a bad handle never
                    // produces a half-built cache entry.
                    bitmapSource = InvUtil.GetBitmapSourceFromHIcon(hExpandedImage);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            var tooltip = new ProgressiveTooltipData
            {
                Title = strTitle,
                Content = strContent,
                Shortcut = strShortcut,
                ExpandedContent = strExpandedContent,
                IsProgressive = IsProgressive,
                ExpandedImage = bitmapSource,
                VideoUri = strVideoUri
            };

            // Indexer assignment overwrites any earlier entry, so calling this twice for one
            // command keeps only the last tooltip.
            s_CmdToRibbonToolTips[strInternalCmdName] = tooltip;

            return true;
        }

        /// <summary>
        /// Same as the handle-based setter, but the expanded image is given as a URI string, and
        /// the tooltip keeps the string rather than a loaded image.
        /// </summary>
        public bool SetRibbonItemProgressiveTooltipUriByInternalName(string strInternalCmdName, string strTitle, string strContent, string strShortcut, string strExpandedContent, bool IsProgressive, string strExpandedImageUri, string strVideoUri)
        {
            if (!string.IsNullOrEmpty(strExpandedImageUri))
            {
                try
                {
                    // The image is built only to test the URI and is then discarded. A malformed
                    // URI string or an image that fails to load throws, and the method returns
                    // false before the cache is touched. RelativeOrAbsolute accepts both relative
                    // and absolute forms.
                    _ = new BitmapImage(new Uri(strExpandedImageUri, UriKind.RelativeOrAbsolute));
                }
                catch (Exception)
                {
                    return false;
                }
            }

            var tooltip = new ProgressiveTooltipData
            {
                Title = strTitle,
                Content = strContent,
                Shortcut = strShortcut,
                ExpandedContent = strExpandedContent,
                IsProgressive = IsProgressive,
                ExpandedImageUri = strExpandedImageUri,
                VideoUri = strVideoUri
            };

            s_CmdToRibbonToolTips[strInternalCmdName] = tooltip;

            return true;
        }

        /// <summary>
        /// Looks up the cached tooltip by the item's Id and builds a fresh ribbon tooltip from it
        /// with GetRibbonToolTip. Items with no Id, or with no cached entry, keep their current
        /// ToolTip and return false. The item itself must not be null, because Id is read first.
        /// </summary>
        public bool UpdateRibbonToolTipForCustomizeItem(RibbonItem item)
        {
            if (string.IsNullOrEmpty(item.Id))
            {
                return false;
            }

            if (s_CmdToRibbonToolTips.ContainsKey(item.Id))
            {
                item.ToolTip = s_CmdToRibbonToolTips[item.Id].GetRibbonToolTip();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lets callers ask whether a tooltip is cached without needing an item; an empty name
        /// always reports false.
        /// </summary>
        public bool IsRibbonToolTipForCustomizeItemCached(string cmdInternalName)
        {
            if (string.IsNullOrEmpty(cmdInternalName))
            {
                return false;
            }

            return s_CmdToRibbonToolTips.ContainsKey(cmdInternalName);
        }


        /// <summary>
        /// Searches only the top level of items, with no recursion into sub-items, and stops at the
        /// first match. Without a parent it returns the item whose control id equals the command.
        /// With a parent, it matches the parent and then resolves the command inside it through
        /// GetReferencedControl. For example, parent "P" and command "C" finds the item with id "P"
        /// and returns GetReferencedControl(P, "C").
        /// </summary>
        public RibbonItem FindRibbonItem(RibbonItemCollection items, string strParentCmdName, string strInternalCmdName)
        {
            if (items == null)
            {
                return null;
            }

            var cmdNameToDeep = string.IsNullOrEmpty(strParentCmdName) ? strInternalCmdName : strParentCmdName;

            foreach (RibbonItem item in items)
            {
                // Ordinal comparison, so ids must match exactly, including case.
                if (string.CompareOrdinal(GetControlId(item), cmdNameToDeep) == 0)
                {
                    if (string.IsNullOrEmpty(strParentCmdName))
                    {
                        return item;
                    }

                    return GetReferencedControl(item, strInternalCmdName);
                }
            }

            return null;
        }

        /// <summary>
        /// Picks the container from which ids are empty. No ribbon id searches the application
        /// menu. A ribbon id with no tab and no panel searches that ribbon's quick access toolbar.
        /// A ribbon and a tab but no panel return the tab itself. A ribbon, tab and panel return
        /// the panel or a control inside it. The return type is object because the result may be a
        /// RibbonItem, a RibbonTab or a RibbonPanel.
        /// </summary>
        public object GetRibbonItem(string strRibbonId, string strInternalCmdName, string strTabId, string strPanelId, string strParentCmdName)
        {
            // strInternalCmdName is required
            if (string.IsNullOrEmpty(strInternalCmdName))
            {
                return null;
            }

            if (string.IsNullOrEmpty(strRibbonId))
            {
                return FindRibbonItem(ComponentManager.ApplicationMenu.MenuContent.Items, strParentCmdName, strInternalCmdName);
            }

            // For Ribbon
            InvFlowRibbonControl ribbon;
            if (string.IsNullOrEmpty(strPanelId))
            {
                // The ribbon is looked up even on the quick access toolbar path, so an unknown
                // ribbon id gives null there too.
                ribbon = GetRibbon(strRibbonId);
                if (ribbon == null)
                {
                    return null;
                }
                if (string.IsNullOrEmpty(strTabId))
                {
                    QuickAccessToolBarSource qatSource = QATUtil.GetQatSource(strRibbonId);
                    return FindRibbonItem(qatSource.Items, strParentCmdName, strInternalCmdName);
                }
                else
                {
                    // When only a tab is named, the tab itself is the target; the command name is
                    // checked only for being non-empty.
                    return ribbon.FindTab(strTabId);
                }
            }

            InvFlowRibbonControl ribbon2 = GetRibbon(strRibbonId);
            if (ribbon2 == null)
            {
                return null;
            }

            RibbonTab tab = ribbon2.FindTab(strTabId);
            if (tab == null)
            {
                return null;
            }

            RibbonPanel panel = tab.FindPanel(strPanelId);
            if (panel == null)
            {
                return null;
            }

            // A command name equal to the panel id selects the panel itself. For example, panel
            // "p1" with command "p1" returns the RibbonPanel rather than searching its controls.
            if (strInternalCmdName == strPanelId)
            {
                return panel;
            }

            bool getParentControl = !string.IsNullOrEmpty(strParentCmdName);
            // The panel is searched for the parent when one is given, otherwise for the command; a
            // found parent is then resolved to the command through GetReferencedControl.
            var ribbonItem = FindRibbonControl(panel, getParentControl ? strParentCmdName : strInternalCmdName, false);
            if (getParentControl)
            {
                ribbonItem = GetReferencedControl(ribbonItem, strInternalCmdName);
            }
            return ribbonItem;
        }

        /// <summary>
        /// Reads the key tip from whatever GetRibbonItem returns. A panel keeps its key tip on its
        /// Source rather than on the panel. On any false return strKeyTip is left as the caller
        /// passed it.
        /// </summary>
        public bool GetRibbonItemKeyTip(string strRibbonId, string strInternalCmdName, string strTabId, string strPanelId, string strParentCmdName, ref string strKeyTip)
        {
            var ribbonObj = GetRibbonItem(strRibbonId, strInternalCmdName, strTabId, strPanelId, strParentCmdName);
            if (ribbonObj == null)
            {
                return false;
            }

            var item = ribbonObj as RibbonItem;
            var tab = ribbonObj as RibbonTab;
            var panel = ribbonObj as RibbonPanel;

            if (item != null)
            {
                strKeyTip = item.KeyTip;
            }
            else if (tab != null)
            {
                strKeyTip = tab.KeyTip;
            }
            else if (panel != null)
            {
                strKeyTip = panel.Source.KeyTip;
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first top-level item whose key tip equals the given one. An empty key tip
        /// returns null, so empty key tips never count as conflicts.
        /// </summary>
        public RibbonItem IsKeyTipExisted(RibbonItemCollection items, string strKeyTip)
        {
            if (string.IsNullOrEmpty(strKeyTip))
            {
                return null;
            }


            return items.FirstOrDefault(x => (string.CompareOrdinal(x.KeyTip, strKeyTip) == 0));
        }

        public RibbonTab IsKeyTipExisted(RibbonTabCollection tabs, string strKeyTip)
        {
            if (string.IsNullOrEmpty(strKeyTip))
            {
                return null;
            }

            return tabs.FirstOrDefault(x => (string.CompareOrdinal(x.KeyTip, strKeyTip) == 0));
        }

        /// <summary>
        /// Walks the tab's panels in order. For each panel it checks the panel's own key tip first
        /// and then its top-level items, and returns the first match. The result may be a panel or
        /// an item, hence object.
        /// </summary>
        public object IsKeyTipExisted(RibbonTab tab, string strKeyTip)
        {
            if (string.IsNullOrEmpty(strKeyTip))
            {
                return null;
            }

            foreach (var panel in tab.Panels)
            {
                if (string.CompareOrdinal(panel.Source.KeyTip, strKeyTip) == 0)
                {
                    return panel;
                }

                var item = IsKeyTipExisted(FlowRibbonPanel.PanelItems(panel), strKeyTip);
                if (item != null)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Normalizes and validates the key tip, then rejects it if a different object in the same
        /// scope already uses it. The target may match itself, so setting an unchanged key tip
        /// succeeds. For example, " ab " trims to "ab" and is stored as "AB", "abcd" fails the
        /// length check, and "a b" fails the whitespace check. The scope is the application menu
        /// for menu items; the quick access toolbar plus the ribbon's tabs for toolbar items and
        /// tabs; and the whole tab's panels and items for panels and panel controls.
        /// </summary>
        public bool SetRibbonItemKeyTip(string strRibbonId, string strInternalCmdName, string strTabId, string strPanelId, string strParentCmdName, string strKeyTip)
        {
            strKeyTip = strKeyTip.Trim();

            if (strKeyTip.Length > 3)
            {
                return false;
            }

            // After trimming, a space, tab or newline can only sit inside the key tip, and such a
            // key tip is rejected.
            if (-1 != strKeyTip.IndexOfAny(new char[] { ' ', '\t', '\n' }))
            {
                return false;
            }

            var ribbonObj = GetRibbonItem(strRibbonId, strInternalCmdName, strTabId, strPanelId, strParentCmdName);
            if (ribbonObj == null)
            {
                return false;
            }

            // Uppercasing happens after the target is found, and the conflict checks below compare
            // against the uppercased value.
            strKeyTip = strKeyTip.ToUpper();

            var item = ribbonObj as RibbonItem;
            var tab = ribbonObj as RibbonTab;
            var panel = ribbonObj as RibbonPanel;

            if (item != null)
            {
                if (string.IsNullOrEmpty(strRibbonId))
                {
                    var existedObj = IsKeyTipExisted(ComponentManager.ApplicationMenu.MenuContent.Items, strKeyTip);
                    // Reference comparison: only a different object holding the same key tip
                    // blocks the change.
                    if (existedObj != null && existedObj != ribbonObj)
                    {
                        return false;
                    }
                }
                else if (string.IsNullOrEmpty(strTabId))
                {
                    QuickAccessToolBarSource qatSource = QATUtil.GetQatSource(strRibbonId);
                    object existedObj = IsKeyTipExisted(qatSource.Items, strKeyTip);
                    // A toolbar item's key tip must differ from the other toolbar items and from
                    // the ribbon's tabs. The tabs are searched only when no toolbar item already
                    // matched.
                    if (existedObj == null)
                    {
                        InvFlowRibbonControl ribbon = GetRibbon(strRibbonId);
                        if (ribbon == null)
                        {
                            return false;
                        }
                        existedObj = IsKeyTipExisted(ribbon.Tabs, strKeyTip);
                    }
                    if (existedObj != null && existedObj != ribbonObj)
                    {
                        return false;
                    }
                }
                else
                {
                    var ribbon = GetRibbon(strRibbonId);
                    if (ribbon == null)
                    {
                        return false;
                    }

                    var tabById = ribbon.FindTab(strTabId);
                    if (tabById == null)
                    {
                        return false;
                    }

                    // A control inside a panel is checked against every panel and every panel item
                    // in its tab, not just its own panel.
                    var existedObj = IsKeyTipExisted(tabById, strKeyTip);
                    if (existedObj != null && existedObj != ribbonObj)
                    {
                        return false;
                    }
                }
                item.KeyTip = strKeyTip;
            }
            else if (tab != null)
            {
                // A tab is only returned by GetRibbonItem when a ribbon id was given, so
                // strRibbonId is non-empty here; tabs share the toolbar-and-tabs scope.
                QuickAccessToolBarSource qatSource = QATUtil.GetQatSource(strRibbonId);
                object existedObj = IsKeyTipExisted(qatSource.Items, strKeyTip);
                if (existedObj == null)
                {
                    InvFlowRibbonControl ribbon = GetRibbon(strRibbonId);
                    if (ribbon == null)
                    {
                        return false;
                    }
                    existedObj = IsKeyTipExisted(ribbon.Tabs, strKeyTip);
                }
                if (existedObj != null && existedObj != ribbonObj)
                {
                    return false;
                }

                tab.KeyTip = strKeyTip;
            }
            else if (panel != null)
            {
                // A panel's key tip is checked across the whole tab and then written to its
                // Source, where GetRibbonItemKeyTip reads it.
                var ribbon = GetRibbon(strRibbonId);
                if (ribbon == null)
                {
                    return false;
                }

                var tabById = ribbon.FindTab(strTabId);
                if (tabById == null)
                {
                    return false;
                }

                var existedObj = IsKeyTipExisted(tabById, strKeyTip);
                if (existedObj != null && existedObj != ribbonObj)
                {
                    return false;
                }

                panel.Source.KeyTip = strKeyTip;
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only RibbonItem targets carry an image here, so tabs and panels return false. The image
        /// is cast with "as", so an image that is not a BitmapSource is passed to the conversion as
        /// null.
        /// </summary>
        public bool GetRibbonItemImage(string strRibbonId, string strInternalCmdName, string strTabId, string strPanelId, string strParentCmdName, bool bLargeImage, ref nint hIcon)
        {
            var ribbonObj = GetRibbonItem(strRibbonId, strInternalCmdName, strTabId, strPanelId, strParentCmdName);
            if (ribbonObj == null)
            {
                return false;
            }

            var item = ribbonObj as RibbonItem;

            if (item != null)
            {
                hIcon = InvUtil.GetHIconFromBitmapSource(bLargeImage ? item.LargeImage as BitmapSource : item.Image as BitmapSource);
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Replaces the item's small or large image from an icon handle. A zero handle sets the
        /// image to null, which clears it. If the conversion throws, the method returns false and
        /// the existing image stays.
        /// </summary>
        public bool SetRibbonItemImage(string strRibbonId, string strInternalCmdName, string strTabId, string strPanelId, string strParentCmdName, bool bLargeImage, nint hIcon)
        {
            var ribbonObj = GetRibbonItem(strRibbonId, strInternalCmdName, strTabId, strPanelId, strParentCmdName);
            if (ribbonObj == null)
            {
                return false;
            }

            var item = ribbonObj as RibbonItem;

            if (item != null)
            {
                BitmapSource bitmapSource = null;
                if (hIcon != IntPtr.Zero)
                {
                    try
                    {
                        bitmapSource = InvUtil.GetBitmapSourceFromHIcon(hIcon);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }

                if (bLargeImage)
                {
                    item.LargeImage = bitmapSource;
                }
                else
                {
                    item.Image = bitmapSource;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Size is used only to carry coordinates: Width becomes X and Height becomes Y. For
        /// example, Size(200, 150) sets an initial floating location of (200, 150). Each step
        /// returns false if the ribbon, tab or panel is not found.
        /// </summary>
        public bool SetRibbonPanelFloatingPos(string strRibbonId, string strTabId, string strPanelId, Size pos)
        {
            var ribbon = GetRibbon(strRibbonId);
            if (ribbon == null)
            {
                return false;
            }

            var tab = (InvFlowRibbonTab)ribbon.FindTab(strTabId);
            if (tab == null)
            {
                return false;
            }

            var panel = (FlowRibbonPanel)tab.FindPanel(strPanelId);
            if (panel == null)
            {
                return false;
            }

            Point point = new Point(pos.Width, pos.Height);
            panel.InitialFloatingLocation = point;
            return true;
        }

        /// <summary>
        /// Reads tooltip text for the contextual mini toolbar from its resource dictionary. A
        /// missing key, or a value that is not a string, returns false and leaves strTooltip
        /// unchanged.
        /// </summary>
        public bool GetCTBTooltip(string strInternalCmdName, ref string strTooltip)
        {
            var resDic = ResourceModules.ContextualMiniToolbarResources;

            if (!string.IsNullOrEmpty(strInternalCmdName) && resDic.Contains(strInternalCmdName))
            {
                var tooltipStr = resDic[strInternalCmdName] as string;
                if (tooltipStr != null)
                {
                    strTooltip = tooltipStr;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the Text of the first match, searching in this order: each ribbon's
        /// FindRibbonItemById, then the children of list buttons in every panel of that ribbon,
        /// then the application menu. Ribbons are visited in the dictionary's enumeration order,
        /// and null is returned when nothing matches.
        /// </summary>
        public string GetDisplayName(string strInternalCmdName)
        {
            foreach (var ribbon in Instance.Ribbons.Values)
            {
                if (ribbon != null)
                {
                    string strTabId = string.Empty;
                    string strPanelId = string.Empty;
                    RibbonItem item = ribbon.FindRibbonItemById(strInternalCmdName, ref strTabId, ref strPanelId);
                    if (item != null)
                    {
                        return item.Text;
                    }

                    foreach (var tab in ribbon.Tabs)
                    {
                        foreach (var panel in tab.Panels)
                        {
                            // The enumerator is reset before use so the walk starts at the panel's
                            // first item; only list buttons with a non-null Items collection are
                            // inspected.
                            RibbonItemEnumerator enumerator = FlowRibbonPanel.GetFlowItemEnumerator(panel);
                            enumerator.Reset();
                            while (enumerator.MoveNext())
                            {
                                if ((enumerator.Current is RibbonListButton listButton) && (listButton.Items != null))
                                {
                                    // Ids are compared with ==, which is an ordinal,
                                    // case-sensitive match.
                                    RibbonItem item2 = listButton.Items.FirstOrDefault(x => x.Id == strInternalCmdName);
                                    if (item2 != null)
                                    {
                                        return item2.Text;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            RibbonItem appMenuItem = AppFileBrowser.FindAppMenuItem(strInternalCmdName);
            if (appMenuItem != null)
            {
                return appMenuItem.Text;
            }

            return null;
        }

        /// <summary>
        /// Returns true even when the flag already has the requested value. The property is
        /// assigned only on an actual change, so an unchanged request triggers no setter work.
        /// </summary>
        public bool SetTabAsContextual(string strRibbonId, string strTabId, bool bIsContextual)
        {
            var ribbon = GetRibbon(strRibbonId);
            if (ribbon == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(strTabId))
            {
                return false;
            }

            var tab = ribbon.FindTab(strTabId);
            if (tab == null)
            {
                return false;
            }

            if (tab.IsContextualTab != bIsContextual)
            {
                tab.IsContextualTab = bIsContextual;
            }

            return true;
        }

        /// <summary>
        /// Factory for API-created ribbon objects. Every created object is marked as API-created,
        /// and every item except separators gets its Id.
        /// </summary>
        internal static class APIObjectsCreator
        {
            private delegate RibbonItem delegate_CreateRibbonItem();
            private static void SetupAPICreatedItem(RibbonItem item)
            {
                InvControls.SetIsAPICreated(item, true);
            }

            private static void SetupAPICreatedItem(IInvFlowRibbonItemContainer container)
            {
                InvControls.SetIsAPICreated(container, true);
            }

            /// <summary>
            /// Wraps construction through the delegate so any concrete item type gets the same
            /// marking and Id assignment; a null result from the creator is returned untouched.
            /// </summary>
            private static RibbonItem CreateRibbonItem(string Id, delegate_CreateRibbonItem creator)
            {
                RibbonItem item = creator();
                if (item != null)
                {
                    SetupAPICreatedItem(item);
                    item.Id = Id;
                }
                return item;
            }

            public static InvApplicationMenuItem CreateApplicationMenuItem(string Id)
            {
                // Application menu items are limited to three description lines.
                var item = CreateRibbonItem(Id, () => new InvApplicationMenuItem()) as InvApplicationMenuItem;
                if (item != null)
                {
                    item.MaxDescriptionLines = 3;
                }
                return item;
            }

            public static InvFlowRibbonMenuItem CreateFlowMenuItem(string Id)
            {
                return CreateRibbonItem(Id, () => new InvFlowRibbonMenuItem()) as InvFlowRibbonMenuItem;
            }

            public static InvFlowRibbonChecklistButton CreateChecklistButton(string Id)
            {
                var item = CreateRibbonItem(Id, () => new InvFlowRibbonChecklistButton()) as InvFlowRibbonChecklistButton;
                if (item != null)
                {
                    // The checklist button's image id is set to its own command id.
                    InvControls.SetImageId(item, Id);
                }
                return item;
            }

            public static InvFlowRibbonSplitButton CreateSplitButton(string Id)
            {
                var item = CreateRibbonItem(Id, () => new InvFlowRibbonSplitButton()) as InvFlowRibbonSplitButton;
                if (item != null)
                {
                    // Split buttons are kept from collapsing into a plain button.
                    item.AutoCollapseToButton = false;
                }
                return item;
            }

            public static InvFlowRibbonGallery CreateGallery(string Id)
            {
                return CreateRibbonItem(Id, () => new InvFlowRibbonGallery()) as InvFlowRibbonGallery;
            }

            public static InvFlowRibbonButton CreateButton(string Id)
            {
                return CreateRibbonItem(Id, () => new InvFlowRibbonButton()) as InvFlowRibbonButton;
            }

            public static InvFlowRibbonCommandItem CreateCommandItem(string Id)
            {
                return CreateRibbonItem(Id, () => new InvFlowRibbonCommandItem()) as InvFlowRibbonCommandItem;
            }

            /// <summary>
            /// Separators get no Id; the cast selects the RibbonItem overload of
            /// SetupAPICreatedItem.
            /// </summary>
            public static InvFlowRibbonSeparator CreateSeparator()
            {
                var item = new InvFlowRibbonSeparator();
                SetupAPICreatedItem((RibbonItem)item);
                return item;
            }

            public static InvFlowRibbonTab CreateTab(string Id, string ClientId)
            {
                var tab = new InvFlowRibbonTab();

                // The property-changed handler is attached before the tab is marked and given its
                // Id and client id.
                tab.AddPropertyChangedHandler();

                SetupAPICreatedItem(tab);

                tab.Id = Id;
                InvControls.SetClientId(tab, ClientId);
                return tab;
            }

            /// <summary>
            /// The panel id is stored on a new panel source rather than on the panel itself,
            /// matching how panel key tips are read and written through Source.
            /// </summary>
            public static InvFlowRibbonPanel CreatePanel(string Id, string ClientId)
            {
                var panel = new InvFlowRibbonPanel();
                SetupAPICreatedItem(panel);

                InvControls.SetClientId(panel, ClientId);

                var source = new InvFlowRibbonPanelSource();
                source.Id = Id;
                panel.Source = source;

                return panel;
            }

            /// <summary>
            /// Has two modes. In built-in mode it finds an existing combo box with the command id
            /// on any ribbon and creates a new, empty instance of the same runtime type; strItems
            /// and strClassName are not used in that mode. Otherwise it creates the named class, or
            /// a plain combo box when no class name is given, and fills it with one entry per
            /// string in strItems. Both modes then set the id, text, tooltip, description and
            /// drop-down width, and return null whenever a type can't be found or created.
            /// </summary>
            public static InvFlowRibbonComboBox CreateRibbonComboBox(string strRibbonId, bool bIsBuildin, string[] strItems, string strButtonText, string strInternalCmdName, string strTooltip, string strDescription, int nDropDownWidth, string strClassName)
            {
                InvFlowRibbonComboBox invFlowRibbonComboBox;
                if (bIsBuildin)
                {
                    RibbonItem ribbonItem = null;
                    foreach (var ribbonControl in APISupport.Instance.Ribbons.Values)
                    {
                        if (ribbonControl != null)
                        {
                            string empty = string.Empty;
                            string empty2 = string.Empty;
                            // Stops at the first ribbon that contains the command id; the tab and
                            // panel ids it reports are not used.
                            ribbonItem = ribbonControl.FindRibbonItemById(strInternalCmdName, ref empty, ref empty2);
                            if (ribbonItem != null)
                            {
                                break;
                            }
                        }
                    }
                    // The "is" test also accepts subclasses, whose exact runtime type is what gets
                    // instantiated below.
                    if (ribbonItem == null || !(ribbonItem is InvFlowRibbonComboBox))
                    {
                        return null;
                    }
                    try
                    {
                        // Creation needs a public parameterless constructor; any SystemException
                        // it throws, such as a missing constructor, returns null.
                        invFlowRibbonComboBox = (Activator.CreateInstance(ribbonItem.GetType()) as InvFlowRibbonComboBox);
                    }
                    catch (SystemException)
                    {
                        return null;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(strClassName))
                    {
                        // Type.GetType needs an assembly-qualified name unless the type is in the
                        // calling assembly or the core library; an unresolved name returns null
                        // here.
                        Type classType = Type.GetType(strClassName);
                        if (classType == null)
                        {
                            return null;
                        }
                        invFlowRibbonComboBox = (Activator.CreateInstance(classType) as InvFlowRibbonComboBox);
                        if (invFlowRibbonComboBox == null)
                        {
                            return null;
                        }
                    }
                    else
                    {
                        invFlowRibbonComboBox = new InvFlowRibbonComboBox();
                    }

                    // IsUpdating stays true while the entries are added and is cleared after the
                    // properties are set below.
                    invFlowRibbonComboBox.IsUpdating = true;
                    foreach (string text in strItems)
                    { 
                        // Each entry uses the same string as Name and Text and copies the combo
                        // box's UID.
                        InvFlowRibbonComboBoxItem item = new InvFlowRibbonComboBoxItem
                        {
                            Name = text,
                            Text = text,
                            UID = invFlowRibbonComboBox.UID
                        };
                        InvFlowRibbonUtil.InitializeButton(item, false);
                        invFlowRibbonComboBox.Items.Add(item);
                    }
                }

                SetupAPICreatedItem(invFlowRibbonComboBox);

                if (invFlowRibbonComboBox != null)
                {
                    invFlowRibbonComboBox.Id = strInternalCmdName;
                    invFlowRibbonComboBox.Text = strButtonText;
                    invFlowRibbonComboBox.ToolTip = strTooltip;
                    invFlowRibbonComboBox.Description = strDescription;
                    // Current is cleared, so the new combo box starts with no selection.
                    invFlowRibbonComboBox.Current = null;
                    // The width applies only when positive. The drop-down width is always set, and
                    // the control itself shrinks only when narrower than its current Width. For
                    // example, with Width 120, a value of 80 sets DropDownWidth, FlowWidth and
                    // Width to 80, while 200 sets only DropDownWidth.
                    if (nDropDownWidth > 0)
                    {
                        invFlowRibbonComboBox.DropDownWidth = nDropDownWidth;
                        if (nDropDownWidth < invFlowRibbonComboBox.Width)
                        {
                            invFlowRibbonComboBox.FlowWidth = nDropDownWidth;
                            invFlowRibbonComboBox.Width = nDropDownWidth;
                        }
                    }
                    invFlowRibbonComboBox.IsUpdating = false;
                }

                return invFlowRibbonComboBox;
            }
        }

        /// <summary>
        /// Inserts an item into an observable collection relative to an existing item found by
        /// control id.
        /// </summary>
        private class InsertHelper<T> where T : class
        {
            /// <summary>
            /// Counts the items passed over, so on a match index is the match's position when the
            /// caller starts it at 0; with no match, index ends at the collection count. For
            /// example, ids [A, B, C] and "B" give index 1.
            /// </summary>
            internal static T Find(ObservableCollection<T> items, string itemId, ref int index)
            {
                foreach (var item in items)
                {
                    if (string.CompareOrdinal(GetControlId(item as RibbonItem), itemId) == 0)
                    {
                        return item;
                    }
                    index++;
                }
                return default(T);
            }

            /// <summary>
            /// With a known id, inserts before or after that item; with an empty or unknown id,
            /// appends at the end. For example, with [A, B], inserting after "A" or before "B"
            /// gives [A, new, B]. A separator is refused before the first item or into an empty
            /// collection, and the method returns false in those cases.
            /// </summary>
            internal static bool Insert(ObservableCollection<T> items, T newItem, string strItemIdAfter, bool bAfter, bool itemIsSeparator)
            {
                int nIndex = 0;
                T itemAfter = default(T);
                // Find the item indicated
                if (!string.IsNullOrEmpty(strItemIdAfter))
                {
                    itemAfter = Find(items, strItemIdAfter, ref nIndex);
                }

                if (itemAfter != null)
                {
                    // Can't insert separator as the first item
                    if (itemIsSeparator && (0 == nIndex && !bAfter))
                    {
                        return false;
                    }
                    // After means position nIndex + 1; before means nIndex, which shifts the found
                    // item one place down.
                    items.Insert(bAfter ? nIndex + 1 : nIndex, newItem);
                }
                else
                {
                    // Insert the item at the end
                    if (itemIsSeparator && items.Count < 1)
                    {
                        return false;
                    }
                    items.Add(newItem);
                }

                return true;
            }
        }
    }
}
