/*
 * Runs a WPF document tab strip. Each bar keeps its tabs in TabsMem, which is bound to the Tabs
 * list. Add, remove, set and activate calls are mirrored to DocWindowsManager's DocTabInterface.
 * User actions such as clicks, menu commands, activation and drags go out through DocTabMessages
 * and ContentUtil.DocTabTerm, keyed by the bar's Handle and each tab's hItem. Bars register in a
 * static list of handle and bar pairs, which serves lookups across bars, moving tabs between bars,
 * the shared tooltip switch and UI automation indexing. One static DragContext is shared by every
 * bar: a left press prepares a drag, mouse moves either reorder tabs in place or start a native
 * drag, and GetHighlightRect, EndDrop and _DoDrop finish it.
 */
namespace Autodesk.Inventor.InvAIRLookContent
{
    using Autodesk.Inventor.InvAIRLookResources;
    using Autodesk.Inventor.InvAIRLookResources.MvvmFoundation;
    using Autodesk.Inventor.InvRibbonUIResources;
    using Autodesk.UIModel;
    using Autodesk.UiaSupport;
    using Autodesk.Inventor.IPC.ADP;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Controls.Primitives;
    using System.Collections.ObjectModel;
    using System.Windows.Interop;
    using System.Windows.Threading;

    public partial class DocTabBar : UserControl, IDocTabBar, IThemeSupport
    {
        //============================================================
        #region Modifications of the Wrapper files

        public ObservableCollection<DocItem> TabsMem { get; set; }

        /// <summary>
        /// Id of the placeholder menu entry that MenuButton_OpenMenu replaces with one checkable
        /// entry per visible tab.
        /// </summary>
        private const string DOCLIST_ID = "--DocListPlaceHolder--";
        /// <summary>
        /// Key under which each generated document menu entry stores its DocItem; _MenuItemExecutor
        /// reads it back to tell document entries from plain commands.
        /// </summary>
        private const string DOCITEM_CONTEXTMENUITEM_PROP = "DocItem";

        private const string INV_ANALYTICS_WAYPOINT_HOME = "Home";
        private const string INV_ANALYTICS_ATTRIBUTE_HOME_ENTRY = "Home_EntryPoint";
        private const string INV_ANALYTICS_VALUE_HOME_ENTRY_DOCTAB = "DocTab";

        /// <summary>
        /// Static, so one tooltip setting is shared by every bar; it starts enabled.
        /// </summary>
        private static bool s_bTooltipEnabled = true;

        public static bool IsToolTipEnabled
        {
            get
            {
                return s_bTooltipEnabled;
            }
            set
            {
                if (s_bTooltipEnabled != value)
                {
                    // Enumerable.All stops at the first false, so the lambda returns true to visit
                    // every registered bar. Hidden bars are included, because _All is not filtered
                    // by visibility here.
                    s_bTooltipEnabled = value;

                    // This function is only triggered from Ribbon. if player enable/disable tooltip
                    // of ribbon. this function shall also apply to all doctabbars.
                    _All.All(x =>
                    {
                        x.Value.EnableToolTips(s_bTooltipEnabled);
                        return true;
                    });
                }
            }
        }

        /// <summary>
        /// Applies the flag in two places: on each DocItem, which the tab templates read, and
        /// through ToolTipService on every direct child of _this.
        /// </summary>
        private void EnableToolTips(bool bEnable)
        {
            foreach (var elem in Tabs.Items)
            {
                DocItem item = elem as DocItem;
                if (item != null)
                {
                    item.IsTooltipEnabled = bEnable;
                }
            }

            foreach (var elem in _this.Children)
            {
                UIElement child = elem as UIElement;
                ToolTipService.SetIsEnabled(child, bEnable);
            }
        }

        #endregion

        //***************************************************************

        private readonly char[] FILE_PATH_SEP = { '/', '\\' };
        /// <summary>
        /// While true, _FireOnActive drops selection changes instead of reporting them as
        /// activations.
        /// </summary>
        private bool m_bActivateFromExternal = false;

        /// <summary>
        /// Cleared by HideAllToolTips; nothing else in this class reads it.
        /// </summary>
        private DocTab m_ToolTip_Item = null;
        private DispatcherTimer timerThumbnail = new DispatcherTimer();

        private RelayCommand<UIMContextMenuItem> _ButtonClickHandler;
        /// <summary>
        /// Bar handle, 0 until set through Handle; it is passed with every notification so the
        /// receiver can tell bars apart.
        /// </summary>
        private ulong _handle = 0;
        //============================================================
        #region Constructor
        public DocTabBar()
        {
            // InitializeComponent has to run first because it creates Tabs, which the following
            // lines bind and configure.
            InitializeComponent();

            _ButtonClickHandler = new
              RelayCommand<UIMContextMenuItem>(_MenuItemExecutor);

            TabsMem = new ObservableCollection<DocItem>();
            // Tabs always displays TabsMem, so every insertion, removal and move in this class
            // goes through TabsMem rather than through Tabs.Items.
            Tabs.ItemsSource = TabsMem;
            ThumbnailInit();

            // On systems with more than one DPI, nearest-neighbor scaling is applied to the whole
            // control and its icons.
            if (UIUtil.IsMultipleDPI())
            {
                RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.NearestNeighbor);
            }
        }

        /// <summary>
        /// Routes a menu click. Document-list entries carry their DocItem and are turned into a
        /// click on that document with the DocumentMenu context. Every other entry is run as a
        /// command by its Id against this bar's Handle.
        /// </summary>
        private void _MenuItemExecutor(UIMContextMenuItem x)
        {
            var data = x.GetValue(DOCITEM_CONTEXTMENUITEM_PROP) as DocItem;
            if (data != null)
            {
                ContentUtil.DocTabTerm.Clicked(data.hItem, RibbonCommandContext.DocumentMenu);
            }
            else
            {
                DocTabMessages.OnExecuteCommand(Handle, x.Id);
            }
        }
        #endregion

        //------------------------------------------------------------
        #region Button Command Handling

        public System.Windows.Input.ICommand ButtonClickHandler
        {
            get { return _ButtonClickHandler; }
        }
        //------------------------------------------------------------

        private void _WithValidItemHandle(DocTab tab,
                    System.Action<ulong> act)
        {
            // A null tab, a null item or a handle of 0 counts as invalid, and then the action is
            // simply not run.
            if (tab != null)
            {
                var item = tab.GetItem();
                if ( item != null && item.hItem != 0)
                {
                    act.Invoke(item.hItem);
                }
            }
        }

        /// <summary>
        /// Returns tDefault when the tab is null or its handle is 0, and otherwise returns the
        /// function's result. Unlike the Action overload, it does not check GetItem() for null.
        /// </summary>
        private T _WithValidItemHandle<T>(DocTab tab,
                      T tDefault,
                      System.Func<ulong, T> func)
        {
            if (tab != null)
            {
                var hItem = tab.GetItem().hItem;
                if (hItem != 0)
                {
                    return func(hItem);
                }
            }

            return tDefault;
        }
        /// <summary>
        /// Same contract as the DocTab overload but takes the DocItem directly. NavigateToNext uses
        /// it with a default of false.
        /// </summary>
        private T _WithValidItemHandle<T>(DocItem item,
                      T tDefault,
                      System.Func<ulong, T> func)
        {
            if (item != null)
            {
                var hItem = item.hItem;
                if (hItem != 0)
                {
                    return func(hItem);
                }
            }

            return tDefault; ;
        }

        //------------------------------------------------------------

        // Interface function to be called by DocTab
        internal void DocTab_CloseClick(DocTab sender)
        {
            // Close-button clicks report only the item handle; the bar handle is not sent.
            _WithValidItemHandle(sender,
              hItem =>
              {
                  DocTabMessages.OnCloseClick(hItem);              
              }
            );
        }

        /// <summary>
        /// Maps the menu ids of a tab's own context menu to handlers. Any id not listed here is
        /// silently ignored.
        /// </summary>
        public void HandleDocTabMenuItems(DocTab sender,
                              string menuItemId)
        {
            if (menuItemId == "menuClose")
            {
                OnMenuClose(sender);
                return;
            }
            else if (menuItemId == "AppiPropertiesWrapperCmd")
            {
                OnMenuProperty(sender);
                return;
            }
            else if (menuItemId == "AppFileSaveCmd")
            {
                OnMenuSave(sender);
                return;
            }
            else if (menuItemId == "AppCloseAllCmd")
            {
                OnMenuCloseAll(sender);
                return;
            }
            else if (menuItemId == "AppCloseDocTabsCmd")
            {
                OnMenuCloseDocTabs(sender);
                return;
            }
        }

        //------------------------------------------------------------
        private void OnMenuClose(DocTab sender)
        {
            _WithValidItemHandle(sender,
              hItem =>
              {
                  DocTabMessages.OnMenuClose(hItem);
              }
            );
        }

        private void OnMenuSave(DocTab sender)
        {
            _WithValidItemHandle(sender,
              hItem =>
              {
                  DocTabMessages.OnMenuSave(hItem);
              }
            );
        }

        private void OnMenuProperty(DocTab sender)
        {
            _WithValidItemHandle(sender,
                hItem =>
                {
                    DocTabMessages.OnMenuProperty(hItem);
                }
            );
        }

        //------------------------------------------------------------

        private void OnMenuCloseAll(DocTab sender)
        {
            // Close-all is sent as a command id against the bar handle rather than an item handle,
            // so the sender tab plays no part.
            DocTabMessages.OnExecuteCommand(Handle, "AppCloseAllCmd");
        }

        //------------------------------------------------------------

        private void OnMenuCloseDocTabs(DocTab sender)
        {
            // Same pattern as close-all: the command id goes with the bar handle and the tab is
            // ignored.
            DocTabMessages.OnExecuteCommand(Handle, "AppCloseDocTabsCmd");
        }

        //------------------------------------------------------------

        public int OnGetDocMinMaxState(object sender)
        {
            // Returns 0 when the sender is not a DocTab or its handle is 0; otherwise it returns
            // whatever DocTabMessages reports.
            return
                _WithValidItemHandle(
                  sender as DocTab,
                  0,
                  hItem => DocTabMessages.OnGetDocMinMaxState(hItem)
                );
        }

        //------------------------------------------------------------
        public BitmapSource OnGetDocThumbnailPreview(
                    object sender, int cx, int cy)
        {
            // Asks the document service for a native bitmap of cx by cy, wraps it as a
            // BitmapSource and returns it. It returns null if the sender is not a DocTab, the call
            // fails or the bitmap handle is 0.
            var tab = sender as DocTab;
            if (tab != null)
            {
                var hPix = (ulong)0;
                var hAllocID = (ulong)0;
                if (Doc.DocumentItemService.OnGetDocThumbnailPreview(
                        tab.GetItem().hItem,
                        cx,
                        cy,
                        out hPix,
                        out hAllocID)
                    && hPix != 0)
                {
                    var ret = Imaging.CreateBitmapSourceFromHBitmap(
                        (IntPtr)hPix,
                        IntPtr.Zero,
                        new Int32Rect(0,
                                      0,
                                      cx,
                                      cy),
                        BitmapSizeOptions.FromWidthAndHeight(cx,
                                                             cy));
                    // The native preview is released with its allocation id only after the
                    // conversion has been made, and only on this success path.
                    Doc.DocumentItemService.OnReleaseThumbnailPreview(hPix,
                        hAllocID);

                    return ret;
                }

            }

            return null;
        }

        #endregion

        //============================================================
        #region IDocTabBar

        public int DocCount
        { get { return Tabs.Items.Count; } }

        //------------------------------------------------------------
        public void AddDoc(DocTabItemData data)
        {
            // The shared DocTabInterface is told first, on every call, even when this bar already
            // holds the handle.
            Doc.DocWindowsManager.Instance.DocTabInterface.AddDoc(data);

            // Duplicate handles are ignored, so a bar holds at most one DocItem per hItem added
            // through AddDoc. AddTab then fires the item-count notification.
            if (TabsMem.FirstOrDefault(x => x.hItem == data.hItem) == null)
            {
                var elem = new DocItem(data);
                AddTab(elem);
            }
        }

        //------------------------------------------------------------
        public bool RemoveDoc(ulong hItem)
        {
            // The interface is told even when this bar has no such item, in which case the method
            // returns false. This path removes from TabsMem directly and fires no item-count
            // notification, unlike RemoveAt.
            Doc.DocWindowsManager.Instance.DocTabInterface.RemoveDoc(hItem);

            var data = HandleToDocItem(hItem);
            if (data != null)
            {
                TabsMem.Remove(data);
                return true;
            }

            return false;
        }

        //------------------------------------------------------------
        public static bool MoveDocs(ulong hOldBar, ulong hNewBar, List<ulong> hItems)
        {
            // Both bars hold an activation blocker while tabs move, because removing and inserting
            // selected items can raise SelectionChanged on either bar.
            using (new DocTabRecursiveMessageBlocker(hOldBar, 0, EDocTabActionCode.ActivateDocItem))
            using (new DocTabRecursiveMessageBlocker(hNewBar, 0, EDocTabActionCode.ActivateDocItem))
            {
                var oldBar = Find(hOldBar);
                var newBar = Find(hNewBar);
                // Either handle unknown in the registry ends the call with false before anything
                // moves.
                if (oldBar == null || newBar == null)
                {
                    return false;
                }
                else if (hItems.Count == 0)
                {
                    // An empty handle list means move every tab. AddTab is called with false, so
                    // no item-count notification is fired for the moved tabs.
                    foreach (var e in oldBar.TabsMem)
                    {
                        newBar.AddTab(e, false);
                    }
                    // The source is cleared after the loop because removing items while
                    // enumerating the same collection would throw.
                    oldBar.TabsMem.Clear();
                }
                else
                {
                    // Every handle is resolved before any tab moves. One unknown handle returns
                    // false and leaves both bars unchanged.
                    List<DocItem> docItems = new List<DocItem>();
                    foreach (var i in hItems)
                    {
                        var d = oldBar.HandleToDocItem(i);
                        if (d == null)
                        {
                            return false;
                        }
                        docItems.Add(d);
                    }

                    foreach (var i in docItems)
                    {
                        oldBar.TabsMem.Remove(i);
                        newBar.AddTab(i, false);
                    }
                }
                return true;
            }
        }

        //------------------------------------------------------------
        public bool RemoveAt(int index)
        {
            // Unlike RemoveDoc, this goes through RemoveTab, so it checks the range and fires the
            // item-count notification. An index of -1 returns false, but the interface has still
            // been told.
            Doc.DocWindowsManager.Instance.DocTabInterface.RemoveAt(index);

            return RemoveTab(index);
        }

        //------------------------------------------------------------
        public bool SetDoc(DocTabItemData data)
        {
            // Always returns true; the visible item is updated only if this bar holds the handle.
            Doc.DocWindowsManager.Instance.DocTabInterface.SetDoc(data);
            var item = HandleToDocItem(data.hItem);
            if (item != null)
            {
                item.SetDoc(data);
            }

            return true;
        }

        //------------------------------------------------------------
        public bool ActivateDoc(ulong hItem)
        {
            // Setting ActiveItem selects the item, which raises Tabs_SelectionChanged and from
            // there _FireOnActive unless that is blocked. The item is then scrolled into view.
            Doc.DocWindowsManager.Instance.DocTabInterface.ActivateDoc(hItem);

            var item = HandleToDocItem(hItem);
            if (item != null)
            {
                ActiveItem = item;
                // CTTABBAR-367 - bring newly activated tab into view
                Tabs.ScrollIntoView(item);
            }

            return item != null;
        }

        //------------------------------------------------------------

        public bool DeactivateDoc(ulong hItem)
        {
            // Clears the selection only if the handle is the active one. It returns true whenever
            // the handle is found, even if nothing changed.
            var item = HandleToDocItem(hItem);
            if (item != null && ActiveItem == item)
            {
                ActiveItem = null;
            }

            return item != null;
        }

        //------------------------------------------------------------

        public void NavigateToNext(bool bNext)
        {
            // Cycles the selection forward or backward with wraparound, skipping disabled
            // documents, and activates the first enabled one through OnTabClick. For example, with
            // 4 tabs, index 3 selected and bNext true, the search tries 0, then 1, then 2, and
            // stops at the first enabled one.
            if (DocCount < 2)
            {
                return;
            }
            var current = Tabs.SelectedIndex;
            int search = current;
            int tries = 0;
            do
            {
                if (bNext)
                {
                    if (++search >= DocCount)
                    {
                        search = 0;
                    }
                }
                else
                {
                    if (--search < 0)
                    {
                        search = DocCount - 1;
                    }
                }

                // Reaching the start index again ends the search with no change. With no selection
                // the index is -1, which is never reached again, so the tries counter limits the
                // search to DocCount candidates. For 3 tabs, tries reaches 4 on the fourth pass
                // and the search ends.
                if (search == current || ++tries > DocCount)
                {
                    return;
                }

                // The host is asked whether the document is enabled; a null item or handle 0
                // counts as disabled.
                var data = _GetSelectorItemData(search);
                if (_WithValidItemHandle(data,
                  false,
                  hItem => ContentUtil.DocTabTerm.GetDocEnabledState(hItem)))
                {
                    OnTabClick(data);
                    break;
                }
            }
            while (true);
        }

        //------------------------------------------------------------

        public int Find(string file_name)
        {
            // Compares DocItem.Name with ordinal, case-sensitive equality, so the match is on the
            // tab name and not the full path. Returns the first matching index or -1.
            int index = 0;
            foreach (var elem in TabsMem)
            {
                if (elem != null && elem.Name.Equals(file_name))
                {
                    return index;
                }
                ++index;
            }
            return -1;
        }
        //------------------------------------------------------------

        public int FindWithHandle(ulong hItem)
        {
            int index = 0;
            foreach (var elem in TabsMem)
            {
                if (elem != null && elem.hItem == hItem)
                {
                    return index;
                }
                ++index;
            }
            return -1;
        }
        //------------------------------------------------------------
        public DocItem HandleToDocItem(ulong hItem)
        {
            // First DocItem with the handle, or null; most lookups by handle in this class go
            // through here.
            return TabsMem.FirstOrDefault(x => x.hItem == hItem);
        }

        //------------------------------------------------------------

        public DocItem ActiveItem
        {
            // Reads and writes Tabs' selection directly; setting null clears the selection, and
            // that also raises SelectionChanged.
            get { return Tabs.SelectedItem as DocItem; }
            set { Tabs.SelectedItem = value; }
        }
        #endregion
        //============================================================
        #region IThemeSupport
        public Autodesk.UIModel.UIMColorTheme Theme
        {
            get { return UIMThemeManager.Instance.UIMTheme; }
        }
        #endregion
        //============================================================
        #region Active Window Scope
        // Following should be identical with SDK
        public enum EDocTabActiveScope
        {
            /// <summary>
            /// Values besides Deactivate are distinct bits, and they are matched one by one in
            /// SetActiveScope.
            /// </summary>
            Deactivate = 0,
            Tile = 1,
            Frame = 2,
            Application = 4
        }

        public EDocTabActiveScope ActiveScope
        {
            get
            {
                return (EDocTabActiveScope)this.GetValue(ActiveScopeProperty);
            }
            set
            {
                this.SetValue(ActiveScopeProperty, value);
            }
        }

        /// <summary>
        /// Defaults to Deactivate, so a new bar shows no active state until SetActiveScope is
        /// called.
        /// </summary>
        public static DependencyProperty ActiveScopeProperty =
                 DependencyProperty.Register(
                 "ActiveScope", typeof(EDocTabActiveScope),
                 typeof(DocTabBar),
                 new PropertyMetadata(EDocTabActiveScope.Deactivate));

        //------------------------------------------------------------

        public void SetActiveScope(DocItem dItem, uint eScope)
        {
            // Only Application, Frame and Deactivate change ActiveScope; dItem is not used. Tile
            // and any other value leave the current scope unchanged, so eScope 1 or 3 is a no-op.
            switch ((EDocTabActiveScope)eScope)
            {
                case EDocTabActiveScope.Application:
                    ActiveScope = EDocTabActiveScope.Application;
                    break;
                case EDocTabActiveScope.Frame:
                    ActiveScope = EDocTabActiveScope.Frame;
                    break;
                case EDocTabActiveScope.Deactivate:
                    ActiveScope = EDocTabActiveScope.Deactivate;
                    break;
                case EDocTabActiveScope.Tile:
                default:
                    break;
            }
        }

        #endregion
        //============================================================

        public bool OnTabClick(DocItem sender)
        {
            // Activation is requested from the host with the ShortCutKey context rather than by
            // selecting locally. Always returns false.
            ContentUtil.DocTabTerm.Clicked(sender.hItem, RibbonCommandContext.ShortCutKey);
            return false;
        }

        //-----------------------------------------------------------

        private void _FireOnActive(DocItem active, DocItem deactive)
        {
            // Selection changes made during a drag, or while the external flag is set, are not
            // reported as activations.
            if (m_bActivateFromExternal || s_DragContext.IsDragging)
            {
                // UIUpdate() from external command,
                return;
            }

            // A null item maps to handle 0. If a DocTabRecursiveMessageBlocker for the same bar,
            // item and action is already active, the notification is dropped, which stops
            // activation from re-entering itself.
            DocTabRecursiveMessageBlockerInfo key =
              new DocTabRecursiveMessageBlockerInfo(
                    Handle, active==null?0:active.hItem, EDocTabActionCode.ActivateDocItem);
            if (DocTabRecursiveMessageBlocker.ShouldBlockNotification(key))
            {
                return;
            }
            using (new DocTabRecursiveMessageBlocker(Handle, active==null?0:active.hItem, EDocTabActionCode.ActivateDocItem))
            {
                // When Tabs still holds the mouse but no drag was prepared, the capture is
                // released before activation is handed to the host.
                if (Mouse.Captured == Tabs && s_DragContext.DragStatus == EDragStatus.eNoDrag)
                {
                    Mouse.Capture(null);
                }

                ContentUtil.DocTabTerm.OnActive(Handle, active==null?0:active.hItem, deactive==null?0:deactive.hItem);
            }
        }

        private void Tabs_SelectionChanged(object sender,
                           SelectionChangedEventArgs e)
        {
            DocItem activeItem = null;
            DocItem deactiveItem = null;

            // Only the first added item and the first removed item are used; either one can be
            // null, for example when the selection is cleared.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                activeItem = e.AddedItems[0] as DocItem;
            }
            if (e.RemovedItems != null && e.RemovedItems.Count > 0)
            {
                deactiveItem = e.RemovedItems[0] as DocItem;
            }


            _FireOnActive(activeItem, deactiveItem);
        }

        //------------------------------------------------------------
        private string FileNameOf(string path)
        {
            // Returns the text after the last slash or backslash: "C:\dir\a.ipt" gives "a.ipt". A
            // path ending in a separator, such as "dir\", or with no separator at all, is returned
            // unchanged.
            int index = path.LastIndexOfAny(FILE_PATH_SEP);
            if (index > -1 && index < path.Length - 1)
            {
                return path.Substring(index + 1);
            }

            return path;
        }

        private string FilePathOf(string path)
        {
            // Returns the text before the last separator: "C:\dir\a.ipt" gives "C:\dir". Without a
            // separator the whole string comes back.
            int index = path.LastIndexOfAny(FILE_PATH_SEP);
            if (index > -1)
            {
                return path.Substring(0, index);
            }

            return path;
        }

        //------------------------------------------------------------
        private bool HasAppHomeTab(DocItem item)
        {
            if (item.TypeName == "AppHome")
            {
                return true;
            }
            return false;
        }

        private bool HasAppHomeTab()
        {
            // A linear scan for any tab whose TypeName is "AppHome".
            for (int iIndex = 0; iIndex < TabsMem.Count(); iIndex++)
            {
                DocItem item = TabsMem[iIndex];

                if (HasAppHomeTab(item))
                {
                    return true;
                }
            }
            return false;
        }
        //-------------------------------------------------------------
        private int GetTabIndex(DocItem item)
        {
            // Decides where a tab is inserted: "AppHome" goes to 0, "TeamWeb" goes to 1 when a
            // home tab exists or else to 0, and anything else goes to the end. With [AppHome, A,
            // B], a TeamWeb tab gets index 1 and an ordinary tab gets 3.
            int index = 0;
            bool hasAppHome = HasAppHomeTab();
            if (item.TypeName == "AppHome")
            {
                index = 0;
            }
            else if (item.TypeName == "TeamWeb")
            {
                index = hasAppHome ? 1 : 0;
            }
            else
            {
                index += TabsMem.Count();
            }

            return index;
        }
        protected void AddTab(DocItem item, bool bFireCountChanged = true)
        {
            // Only tabs with IsIconVisible are placed by type through GetTabIndex. Other tabs go
            // to the drop position during a drag, or are appended otherwise.
            if (item.IsIconVisible)
            {
                //add to the tabs list
                int index = GetTabIndex(item);
                TabsMem.Insert(index, item);
            }
            else if (s_DragContext.IsDragging)
            {
                if (s_DragContext.DropToIndex >= 0 &&
                  s_DragContext.DropToIndex < TabsMem.Count)
                {
                    // DropToIndex is advanced after each insert so several dropped tabs keep their
                    // order. With DropToIndex 2 and 5 tabs, the first goes to 2 and the next to 3.
                    // Once the index reaches the end it becomes -1 and the remaining tabs are
                    // appended.
                    TabsMem.Insert(s_DragContext.DropToIndex, item);
                    s_DragContext.DropToIndex++;
                    if (s_DragContext.DropToIndex >= TabsMem.Count)
                    {
                        s_DragContext.DropToIndex = -1;
                    }
                }
                else
                {
                    TabsMem.Add(item);
                }
            }
            else
            {
                //add to the tabs list
                TabsMem.Add(item);
            }

            // MoveDocs passes false to skip this notification for tabs that are only moving
            // between bars.
            if (bFireCountChanged)
            {
                ContentUtil.DocTabTerm.ItemCountChange(DocCount);
            }
        }

        //------------------------------------------------------------
        protected bool RemoveTab(int index)
        {
            // Out-of-range indexes return false without removing anything or notifying.
            if (index < 0 || index >= DocCount)
            {
                return false;
            }

            TabsMem.RemoveAt(index);
            ContentUtil.DocTabTerm.ItemCountChange(DocCount);

            return true;
        }

        internal void  ReorderTabs(IEnumerable<ulong> referenceItems)
        {
            // Moves the referenced tabs, in the order given, to the front just after a home tab,
            // while this bar's activation is blocked. Unknown handles are skipped. With [H, A, B,
            // C] and references [C, A]: C moves to 1, giving [H, C, A, B], and A is already at 2,
            // so nothing more changes.
            using (new DocTabRecursiveMessageBlocker(Handle, 0, EDocTabActionCode.ActivateDocItem))
            {
                bool hasHome = TabsMem.Count > 0 && TabsMem[0].IsIconVisible;
                int offset = hasHome ? 1 : 0;
                foreach (var hItem in referenceItems)
                {
                    int i = FindWithHandle(hItem);
                    // A leading tab with IsIconVisible is treated as home and pinned at index 0,
                    // even when its handle is among the references.
                    if (hasHome && i == 0)
                    {
                        continue;
                    }
                    if (i >= 0)
                    {
                        DocItem item = TabsMem[i];
                        if (offset != i)
                        {
                            TabsMem.RemoveAt(i);
                            TabsMem.Insert(offset, item);
                        }
                        ++offset;
                    }
                }
            }
        }

        //------------------------------------------------------------

        protected double WidthOf(FrameworkElement e)
        {
            // To resolve CTTABBAR-256
            if (double.IsNaN(e.Width))
            {
                // measure the desired size
                e.Measure(new Size(2000, 50));

                // An unset Width is NaN in WPF, so the element is measured against a 2000 by 50
                // box and its desired width is used instead; a set Width is returned as is.
                return e.DesiredSize.Width;
            }
            return e.Width;
        }
        //============================================================
        #region Thumbnail setting
        private void ThumbnailInit()
        {
            // TimeSpan ticks are 100 ns, so 70,000,000 ticks is a 7-second interval.
            timerThumbnail.Interval = new TimeSpan(70000000);
            timerThumbnail.Tick += new EventHandler(ThumbnailTimerEvent);
        }
        //------------------------------------------------------------
        /// <summary>
        /// Reset all tool tip control for list item, 
        /// this will avoid the situation that when mouse come into
        /// tooltip, the condition to open tooltip for list item become false
        /// </summary>
        private void HideAllToolTips()
        {
            // Stops the timer if it is running and forgets the tracked tab; no tooltip is closed
            // here.
            if (timerThumbnail.IsEnabled)
            {
                timerThumbnail.Stop();
            }
            if (m_ToolTip_Item != null)
            {
                m_ToolTip_Item = null;
            }
        }
        //------------------------------------------------------------
        private void ThumbnailTimerEvent(object sender, EventArgs e)
        {
            // One-shot: the timer stops itself before clearing the tooltip state.
            timerThumbnail.Stop();

            HideAllToolTips();
        }
        //------------------------------------------------------------
        private string random_file()
        {
            // Builds a name of 2 to 29 random lowercase letters followed by a dot and three more
            // letters; a new Random is seeded on each call.
            Random r = new Random();
            int len = r.Next(2, 30);
            string ret = "";
            for (int i = 0; i < len; ++i)
            {
                ret += "abcdefghijklmnopqrstuvwxyz"[r.Next(0, 25)];
            }
            ret += ".";
            for (int i = 0; i < 3; ++i)
            {
                ret += "abcdefghijklmnopqrstuvwxyz"[r.Next(0, 25)];
            }
            return ret;
        }
        //------------------------------------------------------------
        #endregion
        //============================================================
        #region Static Members

        static private List<KeyValuePair<ulong, DocTabBar>> _All =
                    new List<KeyValuePair<ulong, DocTabBar>>();

        /// <summary>
        /// Registering a bar also enables its drag-and-drop mouse handlers, which include the
        /// double-click notification.
        /// </summary>
        static public void Add(ulong h, DocTabBar bar)
        {
            _All.Add(new KeyValuePair<ulong, DocTabBar>(h, bar));
            bar.EnableDragDrop = true;
        }

        static public List<DocTabBar> GetAll()
        {
            // Only bars that are currently visible are returned, in order of registration.
            return _All.Where(x => x.Value.IsVisible).Select(x => x.Value).ToList<DocTabBar>();
        }

        static public bool IsEmpty()
        {
            // Visibility is not considered here, so hidden bars still count.
            return (_All == null || _All.Count == 0);
        }

        static public void Remove(ulong h)
        {
            // FirstOrDefault yields a default pair whose Value is null when the handle is unknown,
            // so an unknown handle does nothing. Otherwise drag-drop is switched off before the
            // pair is dropped.
            var pair = _All.FirstOrDefault(x => x.Key == h);
            DocTabBar bar = pair.Value;
            if (bar != null)
            {
                bar.EnableDragDrop = false;
                _All.Remove(pair);
            }
        }

        static public DocTabBar Find(ulong h)
        {
            // Null when no bar has this handle, through the same default-pair behaviour.
            return _All.FirstOrDefault(x => x.Key == h).Value;
        }

        static public int Find(string docFileName, out DocTabBar bar)
        {
            // Searches the bars in registration order, hidden ones included, and returns the index
            // within the first bar holding a tab with that name.
            foreach (var pair in _All)
            {
                int index = pair.Value.Find(docFileName);
                if (index >= 0)
                {
                    bar = pair.Value;
                    return index;
                }
            }

            bar = null;
            return -1;
        }

        static public int FindItem(ulong hItem, out DocTabBar bar)
        {
            // Like the name search but matches by item handle, returning the index and the owning
            // bar.
            foreach (var pair in _All)
            {
                int index = pair.Value.FindWithHandle(hItem);
                if (index >= 0)
                {
                    bar = pair.Value;
                    return index;
                }
            }

            bar = null;
            return -1;
        }
        static public bool FindItemData(ulong hItem, out DocTabBar bar, out DocItem item)
        {
            // Returns the owning bar and the DocItem itself, which drag code uses to measure tabs
            // that may live in another bar.
            foreach (var pair in _All)
            {
                var handle = pair.Value.HandleToDocItem(hItem);
                if (handle != null)
                {
                    bar = pair.Value;
                    item = handle;
                    return true;
                }
            }

            bar = null;
            item = null;
            return false;
        }

        #endregion
        //============================================================

        public ulong Handle
        {
            get { return _handle; }
            set { _handle = value; }
        }
        public System.Windows.Controls.Primitives.Selector Selector
        {
            get
            {
                return Tabs;
            }
        }

        void MenuButton_OpenMenu(object sender, RoutedEventArgs e)
        {
            // Rebuilds the menu from the given source before it opens and marks the event handled.
            // The placeholder becomes one entry per visible tab, and every other entry gets an
            // icon, an enabled state and, for the two toggle commands, a checked state.
            var args = e as OpenMenuEventArgs;

            if (args == null
              || args.ItemsSource == null)
                return;

            List<UIMItem> items = new List<UIMItem>();

            foreach (UIMItem menuItem in args.ItemsSource)
            {
                if (string.Equals(menuItem.Id, DOCLIST_ID))
                {
                    // Enumerable.All is used to visit every tab; the lambda always returns true so
                    // the loop does not stop early.
                    TabsMem.All(x =>
                    {
                        if (x.IsVisible)
                        {
                            var newMenu = new UIMContextMenuItem()
                            {
                                Text = DocItemDisplayNameInMenu(x),
                                IsCheckable = true,
                                IsChecked = x.IsActive,
                            };

                            // The Id is set to the label, but execution uses the stored DocItem,
                            // so two tabs with equal labels still activate the right document.
                            newMenu.Id = newMenu.Text;
                            newMenu.SetValue(DOCITEM_CONTEXTMENUITEM_PROP, x);
                            // Tooltips are attached only while the shared flag is on; their open
                            // and close handlers show the thumbnail popup.
                            if (IsToolTipEnabled)
                            {
                                newMenu.ToolTip = new System.Windows.Controls.ToolTip();
                                var tooltip = (newMenu.ToolTip as ToolTip);
                                tooltip.Opened += OnToolTipOpen;
                                tooltip.Closed += OnToolTipClose;
                            }
                            // Minimized documents get a marker icon; others get no image.
                            if (x.IsMinimized)
                            {
                                newMenu.ImageUri = new Uri(
                                  "/InvAIRLookContent;component/Resources/DocTab/INV_Common_Layout_Minimized.xaml",
                                  UriKind.RelativeOrAbsolute);
                            }
                            items.Add(newMenu);
                        }
                        return true;
                    }
                    );
                }
                else
                {
                    if (!String.IsNullOrEmpty(menuItem.Id))
                    {
                        // A missing icon is filled from the command image for the id, except for
                        // the two toggle commands, which show a check mark instead.
                        if (menuItem.ImageUri == null &&
                            !string.Equals(menuItem.Id, "AppHideModelStateLabel") &&
                            !string.Equals(menuItem.Id, "AppShowDisplayName")
                            )
                        {
                            menuItem.ImageUri = new Uri(
                                InvFlowRibbonUtil.CommandImageFileName(
                                    menuItem.Id, false) //FOR MENUS ALWAYS FALSE
                                );
                        }

                        // Every entry with an id is asked of the host for its enabled state each
                        // time the menu opens.
                        menuItem.IsEnabled = ContentUtil.DocTabTerm.IsCommandEnabled(Handle, menuItem.Id);

                        UIMContextMenuItem contextMenuItem = menuItem as UIMContextMenuItem;
                        if (contextMenuItem != null)
                        {
                            contextMenuItem.IsToolTipEnabled = IsToolTipEnabled;

                            // Only these two toggle ids get their checked state refreshed from the
                            // host.
                            if (string.Equals(menuItem.Id, "AppHideModelStateLabel") ||
                                string.Equals(menuItem.Id, "AppShowDisplayName"))
                            {
                                contextMenuItem.IsChecked = Autodesk.Inventor.InvAIRLookContent
                                    .ContentUtil.DocTabTerm.IsCommandChecked(Handle, menuItem.Id);
                            }
                        }
                    }
                    // Entries with an empty id are passed through without changes.
                    items.Add(menuItem);
                }
            }

            // The rebuilt list replaces the source, and marking the event handled keeps other
            // handlers from processing it.
            args.ItemsSource = items;
            e.Handled = true;
         }
        /// <summary>
        /// The thumbnail popup currently shown for a menu entry; OnToolTipClose closes it and sets
        /// this back to null.
        /// </summary>
        private System.Windows.Controls.ToolTip m_thumbnail = null;

        void OnToolTipOpen(object sender, RoutedEventArgs e)
        {
            // Builds a 172 by 130 thumbnail popup for the document behind the hovered menu entry
            // and aligns it to the menu tooltip. When no preview bitmap is available, the popup
            // shows the description text instead.
            ToolTip t = sender as ToolTip;
            UIMContextMenuItem item = t.DataContext as UIMContextMenuItem;
            if (item == null)
                return;
            var docItem = item.GetValue(DOCITEM_CONTEXTMENUITEM_PROP) as DocItem;
            m_thumbnail = new ToolTip();
            BitmapSource bitMap = null;
            if (this != null)
            {
                var cx = 172;
                var cy = 130;
                ulong hPix = 0;
                ulong hAllocID = 0;
                // Same fetch, convert and release sequence as OnGetDocThumbnailPreview; the native
                // bitmap is released right after conversion.
                if (Doc.DocumentItemService.OnGetDocThumbnailPreview(docItem.hItem,
                        cx,
                        cy,
                        out hPix,
                        out hAllocID)
                    && hPix != 0)
                {
                    bitMap = Imaging.CreateBitmapSourceFromHBitmap(
                        (IntPtr)hPix,
                        IntPtr.Zero,
                        new Int32Rect(0,
                                      0,
                                      cx,
                                      cy),
                        BitmapSizeOptions.FromWidthAndHeight(cx,
                                                             cy)
                     );
                    Doc.DocumentItemService.OnReleaseThumbnailPreview(hPix,
                        hAllocID);
                }

                if (m_thumbnail == null)
                {
                    return;
                }
                m_thumbnail.HasDropShadow = false;
                m_thumbnail.Width = 172;
                Thickness margins = new Thickness(0);
                m_thumbnail.Padding = margins;
                m_thumbnail.Background = Brushes.Transparent;
                m_thumbnail.BorderBrush = Brushes.Transparent;

                if (bitMap == null)
                {
                    m_thumbnail.Content = docItem.Desc;
                }
                else
                {
                    // With a bitmap, the preview sits above the document's full path, which wraps
                    // within the 172-unit width.
                    StackPanel stackPanel = new StackPanel();
                    stackPanel.Orientation = Orientation.Vertical;
                    stackPanel.HorizontalAlignment = HorizontalAlignment.Center;
                    TextBlock tbk = new TextBlock()
                    {
                        Text = docItem.FullPath,
                        TextWrapping = TextWrapping.Wrap,
                        Background = Brushes.Transparent,
                        Padding = margins
                    };
                    Border border = new Border()
                    {
                        BorderThickness = margins,
                        CornerRadius = new CornerRadius(1),
                        BorderBrush = Brushes.Transparent,
                        Child = tbk
                    };
                    Image img = new Image();
                    img.Source = bitMap;
                    SolidColorBrush color = new SolidColorBrush();
                    // A black brush at 0.25 opacity gives the preview a faint 1-unit frame.
                    color.Color = Color.FromRgb(0, 0, 0);
                    color.Opacity = 0.25;
                    Border imageBorder = new Border()
                    {
                        BorderThickness = new Thickness(1),
                        BorderBrush = color,
                        Padding = margins,
                        Background = Brushes.Transparent,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        Child = img
                    };
                    stackPanel.Children.Add(imageBorder);
                    stackPanel.Children.Add(border);
                    m_thumbnail.Content = stackPanel;
                }
                // The popup is positioned relative to the menu's own tooltip before it opens.
                DocTabToolTipAlignTool.SetupToolTipThumbnailPreviewAlign(t, m_thumbnail);
                m_thumbnail.IsOpen = true;
            }
        }

        void OnToolTipClose(object sender, RoutedEventArgs e)
        {
            // Closing the menu tooltip also closes and forgets the thumbnail popup.
            if (m_thumbnail != null)
            {
                m_thumbnail.IsOpen = false;
                m_thumbnail = null;
            }
        }

        private void UserControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Fires for every left press anywhere in the control; as a tunneling preview event, it
            // reaches this parent before the Tabs handlers run.
            ContentUtil.DocTabTerm.LeftMouseClick(Handle);
        }

        private void UserControl_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only while UI automation recording is on, the hit tab is reported, with its index
            // shifted down by the number of home-icon tabs.
            if (UIASupport.IsUIARecordingEnabled)
            {
                int index = _ItemHitTest(e.GetPosition(sender as UIElement));
                if (index >= 0)
                {
                    ContentUtil.DocTabTerm.RightMouseClick(Handle, UIA_IndexSkipMyHome(index));
                }
            }
            // The right press is always marked handled, so it does not reach the tabs below.
            e.Handled = true;
        }

        /// <summary>
        /// Doubles each underscore because a single underscore marks an access key in WPF menus,
        /// and appends ":n" for window indexes above 0. For example, "my_part.ipt" in window 2
        /// becomes "my__part.ipt:2".
        /// </summary>
        private static string DocItemDisplayNameInMenu(DocItem item)
        {
            if (item == null)
            {
                return "";
            }
            string tabLabel;
            if (item.UseDisplayNameForTab)
            {
                tabLabel = item.DisplayNameForTabLabel.Replace("_", "__");
            }
            else
            {
                 tabLabel = item.Name.Replace("_", "__");
            }
            if (item.WindowIndex > 0)
            {
                tabLabel += ":" + item.WindowIndex;
            }
            return tabLabel;

        }

        bool IsOverButton(object source)
        {
            // Walks up the visual tree from the press target; any ButtonBase ancestor, such as a
            // close button, means the press belongs to that button, so no drag is prepared.
            for (DependencyObject dep = source as DependencyObject;
                dep != null;
                dep = VisualTreeHelper.GetParent(dep))
            {
                if (dep is System.Windows.Controls.Primitives.ButtonBase)
                {
                    // Skip either if the operation is on the control items
                    return true;
                }
            }
            return false;
        }


        //----------------------------------------------------------------------
        #region Drag-Drop support

        static private Point ZERO_POINT = new Point(0, 0);
        /// <summary>
        /// Static, so all bars share one drag at a time; DragSourceBar records which bar started
        /// it.
        /// </summary>
        static private DragContext s_DragContext = new DragContext();

        /// <summary>
        /// Drag state shared across bars. Positions are the press point relative to Tabs and Tabs'
        /// screen origin at the press; the indexes use -1 for none.
        /// </summary>
        private class DragContext
        {
            public void Reset()
            {
                // Returns every field to its idle value except ControlScreenPos, which PrepareDrag
                // sets again on the next press.
                DragStatus = EDragStatus.eNoDrag;
                ItemToDrag = null;
                DropToIndex = -1;
                DragItemOldIndex = -1;
                MouseDownRelPos = ZERO_POINT;
                DragSourceBar = null;
            }

            public EDragStatus DragStatus { get; set; }
            /// <summary>
            /// Only the two active drag states count; ePrepareDrag is a press that has not yet
            /// moved far enough.
            /// </summary>
            public bool IsDragging
            {
                get { return (DragStatus == EDragStatus.eDragDocTab)
                        || (DragStatus == EDragStatus.eDragDocTabBar); }
            }
            public DocTabBar DragSourceBar { get; set; }
            public DocItem ItemToDrag { get; set; }

            public Point MouseDownRelPos { get; set; } = ZERO_POINT;

            public Point ControlScreenPos { get; set; } = ZERO_POINT;
            public int DropToIndex { get; set; } = -1;
            public int DragItemOldIndex { get; set; } = -1;
        }

        /// <summary>
        /// Progression: eNoDrag, then ePrepareDrag on press, then eDragDocTab or eDragDocTabBar
        /// once a native drag starts.
        /// </summary>
        public enum EDragStatus
        {
            eNoDrag,
            ePrepareDrag,
            eDragDocTab,
            eDragDocTabBar
        }

        //------------------------------------------------------------

        private void PrepareDrag(Point mouseClientPoint, Point controlScreenPoint, out DocItem itemToDrag)
        {
            // Resets the shared context, then hit-tests the press point. A press on empty space
            // prepares a drag of the whole bar with no item.
            s_DragContext.Reset();

            int index = _ItemHitTest(mouseClientPoint);
            if (index == -1)
            {
                itemToDrag = null;
                s_DragContext.DropToIndex = -1;
                s_DragContext.ItemToDrag = null;
            }
            else
            {
                // The out value is assigned before the draggable check, so the caller still sees a
                // non-draggable tab even though no drag is prepared and the state stays eNoDrag.
                itemToDrag = _GetSelectorItemData(index);
                if (itemToDrag == null || !itemToDrag.IsDragable)
                {
                    // Skip any drag.
                    return;
                }
                // The pressed tab is selected at once, and its index becomes the starting drop
                // position.
                Tabs.SelectedIndex = index;
                s_DragContext.DropToIndex = index;
                s_DragContext.ItemToDrag = itemToDrag;
            }


            s_DragContext.MouseDownRelPos = mouseClientPoint;
            s_DragContext.ControlScreenPos = controlScreenPoint;
            s_DragContext.DragStatus = EDragStatus.ePrepareDrag;
            s_DragContext.DragSourceBar = this;
            // Capturing the mouse keeps move and release events coming to Tabs even after the
            // pointer leaves it.
            Tabs.CaptureMouse();
        }

        //------------------------------------------------------------

        private void listBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Drag preparation starts only from an idle state and not over a button; a press on
            // the home tab also sends an analytics event, even though that tab may not be
            // draggable.
            if (s_DragContext.DragStatus == EDragStatus.eNoDrag && !IsOverButton(e.OriginalSource))
            {
                UIElement uiElement = sender as UIElement;
                Point mousePos = e.GetPosition(uiElement);

                // Firstly get origin screen pos, then get mouse pos relative to origin.
                Point pos = uiElement.PointToScreen(new Point(0, 0));
                DocItem drag;
                PrepareDrag(mousePos, pos, out drag);
                if (drag != null && drag.TypeName == "AppHome")
                {
                    NotifyAppHomeDocTabClickedADPEvent();
                }
            }
        }

        private static void NotifyAppHomeDocTabClickedADPEvent()
        {
            // The analytics facet is sent only when ADPUtility reports enabled, with the home
            // entry point recorded as the doc tab.
            if (ADPEnableState.eEnabled == ADPUtility.EnableState)
            {
                Dictionary<String, String> attributes = new Dictionary<String, String>{
                { INV_ANALYTICS_ATTRIBUTE_HOME_ENTRY, INV_ANALYTICS_VALUE_HOME_ENTRY_DOCTAB }
                };
                ADPUtility.SendADPComponentFacet(INV_ANALYTICS_WAYPOINT_HOME, attributes);
            }
        }
        //------------------------------------------------------------

        private void listBox_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Only the bar that prepared the drag reacts, and only in the prepared state; once a
            // native drag has started, this handler does nothing.
            if (s_DragContext.DragStatus != EDragStatus.ePrepareDrag ||
              Tabs.Items.Count == 0 ||
              s_DragContext.DragSourceBar != this)
            {
                return;
            }
            // The button was released without a button-up event reaching Tabs, so the prepared
            // drag is finished here.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                _DoDrop();
                return;
            }

            UIElement ctrl = sender as UIElement;
            System.Windows.Point mousePos = e.GetPosition(ctrl);
            System.Windows.Point invTabBarScreenPos = ctrl.PointToScreen(new System.Windows.Point(0, 0));

            // If Tabs' own screen origin has shifted more than MINIMUM_DRAG_DISTANCE since the
            // press, moves are ignored.
            if (Math.Abs(s_DragContext.ControlScreenPos.X - invTabBarScreenPos.X) > MINIMUM_DRAG_DISTANCE ||
              Math.Abs(s_DragContext.ControlScreenPos.Y - invTabBarScreenPos.Y) > MINIMUM_DRAG_DISTANCE)
            {
                return;
            }

            // Ignored until the pointer moves at least 20 units on either axis from the press: a
            // move of (15, 5) does nothing, while (25, 0) goes on.
            if (Math.Abs(s_DragContext.MouseDownRelPos.X - mousePos.X) < MINIMUM_DRAG_DISTANCE)
            {
                if (Math.Abs(s_DragContext.MouseDownRelPos.Y - mousePos.Y) < MINIMUM_DRAG_DISTANCE)
                {
                    return;
                }
            }

            // A null hit means the pointer is outside Tabs' visuals; with no item, the whole bar
            // is dragged.
            HitTestResult result = VisualTreeHelper.HitTest(Tabs, mousePos);

            if (s_DragContext.ItemToDrag == null || result == null)
            {
                if (s_DragContext.ItemToDrag != null)
                {
                    s_DragContext.DragStatus = EDragStatus.eDragDocTab;
                }
                else
                {
                    // Drag the overall tabbar
                    s_DragContext.DragStatus = EDragStatus.eDragDocTabBar;
                }
                // Capture is released before the native drag begins. If StartDrag refuses, _DoDrop
                // resets the shared state so the next press starts clean.
                Tabs.ReleaseMouseCapture();
                // Time to start native drag
                if (!ContentUtil.DocTabTerm.StartDrag(Handle, s_DragContext.ItemToDrag))
                {
                    _DoDrop();
                }

                return;
            }

            // After a reorder, the neighbour that moved into the old slot may sit under the
            // pointer. Moves are ignored while the pointer stays inside that slot, so the swap is
            // not immediately undone.
            if (s_DragContext.DragItemOldIndex != -1)
            {
                if (_GetItemBounds(s_DragContext.DragItemOldIndex).Contains(mousePos))
                {
                    return;
                }
                s_DragContext.DragItemOldIndex = -1;
            }

            int iOldIndex = s_DragContext.DropToIndex;
            int iNewIndex = _ItemHitTest(mousePos);
            var items = Tabs.ItemsSource as ObservableCollection<DocItem>;

            // Reordering needs both indexes valid and different. Pointing at the same tab or at
            // empty space does nothing.
            if (iOldIndex < 0 ||
              iOldIndex >= items.Count ||
              iNewIndex < 0 ||
              iNewIndex >= items.Count ||
              iOldIndex == iNewIndex)
            {
                return;
            }

            // A non-draggable tab, such as a pinned home tab, cannot be displaced by a dragged
            // one.
            if (!items[iNewIndex].IsDragable)
            {
                return;
            }
            // The UI automation event is posted with the old and new indexes before the move is
            // made.
            ContentUtil.DocTabTerm.UIA_PostReorderEvent(s_DragContext.DragSourceBar.Handle, iOldIndex, iNewIndex);

            // For example, dragging index 1 over index 3 moves the tab to 3, selects it, and sets
            // DropToIndex to 3 and DragItemOldIndex to 1.
            items.Move(iOldIndex, iNewIndex);
            Tabs.SelectedIndex = iNewIndex;
            s_DragContext.DropToIndex = iNewIndex;
            s_DragContext.DragItemOldIndex = iOldIndex;
        }

        //------------------------------------------------------------

        private void listBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Any button release over the list finishes or cancels the current drag.
            _DoDrop();
        }

        //------------------------------------------------------------

        private void listBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only double-clicks whose source is the ListBox itself, meaning empty strip area, are
            // reported; double-clicks on tabs are not.
            if (e.OriginalSource is System.Windows.Controls.ListBox)
            {
                // Sigh, we have to exclude the message when user double-click on Tab buttons.
                ContentUtil.DocTabTerm.MouseDoubleClick(Handle);
            }
        }

        /// <summary>
        /// Interface that let accept drag or not, if accept, return true
        /// and then this DocTabBar will elevate itself as the drop target
        /// </summary>
        public bool GetHighlightRect(List<ulong> hItems,
                                     Point mousePos,
                                     ref Point topLeft,
                                     ref Size size)
        {
            // Accepts a drop only when drag-drop is on and handles were given. It adds the dragged
            // tabs' widths, measured in their own bars, onto size.Width, sets topLeft to the
            // insertion point, and stores the drop index for AddTab.
            if (!EnableDragDrop || hItems.Count == 0)
            {
                return false;
            }

            double width = 0, height = 0;

            var items = new DocItem[hItems.Count];
            for (int index = 0; index < hItems.Count; index++)
            {
                DocTabBar fromBar;
                DocItem item;
                // Tabs are measured in whichever bar currently holds them; size.Height ends up as
                // the last one's height.
                if (DocTabBar.FindItemData(hItems[index], out fromBar, out item) &&
                    fromBar != null && item != null)
                {
                    Rect itemRect = fromBar._GetItemBounds(item);
                    size.Width += itemRect.Width;
                    size.Height = itemRect.Height;
                }
            }
            Size headerSize = new Size(width, height);

            Point clientPt = Tabs.PointFromScreen(mousePos);
            int toIndex = _ItemHitTest(clientPt);

            // Over no tab or a non-draggable one, the marker goes to the right edge of the last
            // tab, and DropToIndex -1 makes AddTab append. Over a draggable tab, it goes to that
            // tab's left edge, and dropped tabs are inserted there.
            if (toIndex < 0 || toIndex >= TabsMem.Count ||
                !TabsMem[toIndex].IsDragable)
            {
                // Drag from one toolbar to end of this DocTabBar
                FrameworkElement fe = Tabs.ItemContainerGenerator.ContainerFromIndex(TabsMem.Count - 1) as FrameworkElement;
                if (fe != null)
                {
                    topLeft = fe.PointToScreen(new Point(fe.ActualWidth, 0));
                }
                s_DragContext.DropToIndex = -1;
            }
            else
            {
                FrameworkElement fe = Tabs.ItemContainerGenerator.ContainerFromIndex(toIndex) as FrameworkElement;
                if (fe != null)
                {
                    topLeft = fe.PointToScreen(new Point(0, 0));
                }
                s_DragContext.DropToIndex = toIndex;
            }

            return true;
        }
        //------------------------------------------------------------

        public void BeginDrop(List<ulong> hItems)
        {
        }

        //------------------------------------------------------------

        public void EndDrop(List<ulong> hItems)
        {
            // Dropped tabs are made visible and enabled again in whichever bar now holds them, and
            // the shared drag state is cleared.
            foreach (var hItem in hItems)
            {
                DocTabBar fromBar;
                DocItem item;
                if (DocTabBar.FindItemData(hItem, out fromBar, out item) && item != null)
                {
                    item.IsVisible = true;
                    item.IsEnabled = true;
                }
            }
            s_DragContext.Reset();
        }

        //------------------------------------------------------------

        private void _DoDrop()
        {
            // Only an active drag of a single tab re-enables it and selects the drop position, or
            // the last tab when that position is out of range. In every case capture is released
            // and the shared context reset.
            if (s_DragContext.IsDragging &&
              s_DragContext.ItemToDrag != null)
            {
                s_DragContext.ItemToDrag.IsEnabled = true;

                // select the drop target
                if (s_DragContext.DropToIndex >= 0 &&
                  s_DragContext.DropToIndex < TabsMem.Count)
                {
                    Tabs.SelectedIndex = s_DragContext.DropToIndex;
                }
                else
                {
                    Tabs.SelectedIndex = TabsMem.Count - 1;
                }
            }

            if (Tabs.IsMouseCaptured)
            {
                Tabs.ReleaseMouseCapture();
            }

            s_DragContext.Reset();
        }


        /// <summary>
        /// Threshold in device-independent units used both for pointer travel and for movement of
        /// the bar itself.
        /// </summary>
        private const double MINIMUM_DRAG_DISTANCE = 20;

        //----------------------------------------------------------------

        public Point GetDragPoint()
        {
            // Bar drags report the press point on screen. Tab drags report a point offset by half
            // the dragged tab's size from the first tab's origin. Anything else returns (0, 0).
            if (EnableDragDrop)
            {
                if (s_DragContext.DragStatus == EDragStatus.eDragDocTabBar)
                {
                    var p = Tabs.PointToScreen(s_DragContext.MouseDownRelPos);
                    return p;
                }
                if (s_DragContext.ItemToDrag != null)
                {
                    // Because DocItem we are draging will be undocked, find the first doc item
                    // and locate the position
                    FrameworkElement firstDoc = Tabs.ItemContainerGenerator.ContainerFromIndex(0) as FrameworkElement;

                    // We will just return the mouse pos
                    FrameworkElement ele = Tabs.ItemContainerGenerator.ContainerFromItem(s_DragContext.ItemToDrag) as FrameworkElement;
                    if (firstDoc != null && ele != null)
                    {
                        // For example, with a 120 by 30 dragged tab and the first tab at screen
                        // (400, 50), the result is (460, 65).
                        return firstDoc.PointToScreen(new Point(ele.ActualWidth / 2, ele.ActualHeight / 2));
                    }
                }
            }

            return new Point(0, 0);
        }


        //----------------------------------------------------------------
        #endregion
        //----------------------------------------------------------------

        static public int UIA_GetDocTabBarIndex(ulong hBar)
        {
            if (_All == null)
            {
                return -1;
            }

            // Index among visible bars only, in registration order; -1 if the handle is absent or
            // its bar is hidden.
            return _All.Where(x => x.Value.IsVisible)
                    .ToList()
                    .FindIndex(x => x.Key == hBar);
        }

        static public ulong UIA_GetDocTabBarByIndex(int index)
        {
            if (_All == null)
            {
                return 0;
            }
            // The inverse of UIA_GetDocTabBarIndex: it returns 0 for an index outside the visible
            // bars.
            var items = _All.Where(x => x.Value.IsVisible);
            if (index < 0 || index >= items.Count())
            {
                return 0;
            }
            return items.ElementAt(index).Key;
        }

        public int UIA_GetDocTabItemIndex(ulong hItem)
        {
            int index = 0;
            // Same scan as FindWithHandle: the position within TabsMem, or -1.
            foreach (var elem in TabsMem)
            {
                if (elem != null && elem.hItem == hItem)
                {
                    return index;
                }
                ++index;
            }
            return -1;
        }

        public ulong UIA_GetDocTabItemByIndex(int index)
        {
            // Out-of-range indexes or a null entry give handle 0.
            if (index < 0 || index >= TabsMem.Count())
            {
                return 0;
            }

            var item = TabsMem.ElementAt(index);
            if (item == null)
            {
                return 0;
            }

            return item.hItem;
        }

        public int UIA_IndexSkipMyHome(int index)
        {
            // Converts a list index to a count without home tabs by subtracting every
            // IsIconVisible tab. With one home tab, index 3 becomes 2.
            int myHomeIcon = 0;
            foreach (DocItem item in TabsMem)
            {
                if (item.IsIconVisible)
                {
                    myHomeIcon++;
                }
            }

            return index - myHomeIcon;            
        }

        public int UIA_IndexWithMyHome(int index)
        {
            // The inverse shift: adds the number of IsIconVisible tabs, so 2 becomes 3 with one
            // home tab.
            int myHomeIcon = 0;
            foreach (DocItem item in TabsMem)
            {
                if (item.IsIconVisible)
                {
                    myHomeIcon++;
                }
            }

            return index + myHomeIcon;
        }


        public bool UIA_GetDragDropRect(ulong hItem, ref Point topLeft, ref Size size)
        {
            // Handle 0 asks for the free strip area: from the right edge of the last tab to Tabs'
            // right edge, or all of Tabs when there are no tabs. Always true in that case.
            if (hItem == 0)
            {
                if (TabsMem.Count > 0)
                {
                    FrameworkElement fe = Tabs.ItemContainerGenerator.ContainerFromIndex(TabsMem.Count - 1) as FrameworkElement;
                    topLeft = fe.PointToScreen(new Point(fe.ActualWidth, 0));
                    Point pt = Tabs.PointToScreen(new Point(Tabs.ActualWidth, 0));
                    size.Width = pt.X - topLeft.X;
                    size.Height = fe.ActualHeight;
                }
                else
                {
                    topLeft = Tabs.PointToScreen(new Point(0, 0));
                    size.Width = Tabs.ActualWidth;
                    size.Height = Tabs.ActualHeight;
                }
                return true;
            }

            DocTabBar fromHandle = null;
            DocItem item = null;
            // Otherwise the tab's rectangle is measured in its owning bar, which may be another
            // bar, and false is returned if no bar holds the handle.
            if (DocTabBar.FindItemData(hItem, out fromHandle, out item) && fromHandle != null && item != null)
            {
                FrameworkElement fe = fromHandle.Tabs.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
                topLeft = fe.PointToScreen(new Point(0, 0));
                Rect rc = fromHandle._GetItemBounds(item);
                size.Width = rc.Width;
                size.Height = rc.Height;
                return true;
            }
            return false;
        }

        public int UIA_GetHitItemIndex(Point pt)
        {
            // Takes a screen point and returns a tab index or -1.
            return _ItemHitTest(Tabs.PointFromScreen(pt));
        }
        private int _ItemHitTest(Point mouseClientPoint)
        {
            // Returns the first tab whose container contains the point. Containers that are not
            // generated give Rect.Empty, which contains no point, so they can never be hit.
            for (int i = 0; i < Tabs.Items.Count; i++)
            {
                if (_GetItemBounds(i).Contains(mouseClientPoint))
                {
                    return i;
                }
            }
            return -1;
        }

        private Rect _GetItemBounds(int index)
        {
            // TranslatePoint gives the container's offset within Tabs, so the rectangle shares the
            // coordinate space of points taken relative to Tabs.
            FrameworkElement fe = Tabs.ItemContainerGenerator.ContainerFromIndex(index) as FrameworkElement;
            if (fe != null)
            {
                // Due to some quirks in the way LayoutTransform/RenderTransform works
                // we need to account for the ScrollViewer when we calculate the bounds for our current element.
                Point p = fe.TranslatePoint(new Point(0, 0), Tabs);
                return new Rect(p.X, p.Y, fe.ActualWidth, fe.ActualHeight);
            }
            return Rect.Empty;
        }
        private Rect _GetItemBounds(DocItem item)
        {
            // Same as the index overload but finds the container by item, as used when the item
            // lives in another bar.
            FrameworkElement fe = Tabs.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
            if (fe != null)
            {
                Point p = fe.TranslatePoint(new Point(0, 0), Tabs);
                return new Rect(p.X, p.Y, fe.ActualWidth, fe.ActualHeight);
            }
            return Rect.Empty;
        }

        private DocItem _GetSelectorItemData(int index)
        {
            // Null for any index outside TabsMem, including -1 from a failed hit test.
            var items = Tabs.ItemsSource as ObservableCollection<DocItem>;
            if (index < 0 || index >= items.Count)
            {
                return null;
            }

            return items[index];
        }


        bool _EnableDragDrop = false;
        private bool EnableDragDrop
        {
            get { return _EnableDragDrop; }
            set
            {
                // Attaching and detaching are idempotent, so repeated Add or Remove calls never
                // double-subscribe the mouse handlers.
                if (value && !_EnableDragDrop)
                {
                    // Add handler
                    Tabs.PreviewMouseLeftButtonDown += listBox_PreviewMouseLeftButtonDown;
                    Tabs.PreviewMouseMove += listBox_PreviewMouseMove;
                    Tabs.MouseLeftButtonUp += listBox_MouseLeftButtonUp;
                    Tabs.MouseDoubleClick += listBox_MouseDoubleClick;
                    _EnableDragDrop = true;
                }
                else if (!value && _EnableDragDrop)
                {
                    // Remove handler
                    Tabs.PreviewMouseLeftButtonDown -= listBox_PreviewMouseLeftButtonDown;
                    Tabs.PreviewMouseMove -= listBox_PreviewMouseMove;
                    Tabs.MouseLeftButtonUp -= listBox_MouseLeftButtonUp;
                    Tabs.MouseDoubleClick -= listBox_MouseDoubleClick;
                    _EnableDragDrop = false;
                    // A bar being unregistered stops being the drag source, so the shared context
                    // does not keep pointing at it.
                    if (s_DragContext.DragSourceBar == this)
                    {
                        s_DragContext.DragSourceBar = null;
                    }
                }
            }
        }
    }
}
