/*
 * Holds a panel's tree of UI-model items, plus a toolbar and header group that it owns separately,
 * and acts as the command target through which items raise notifications via fire_NotifyEvent.
 * SetupContextMenu finds the dropdown menu group and merges chosen generic menu entries into it
 * according to the group's flags. It then binds those entries, loads saved check states and
 * applies the hide-presets state. Panel search walks the item tree, collapses search targets that
 * do not match and expands collapsed expanders that contain a match, recording both in
 * FilteredItems and ExpandedItems so ClearPanelSearchResult can undo them. ForEach covers the base
 * items, the toolbar and the header group, and the bulk operations and the continue command rely
 * on that reach.
 */
namespace Autodesk.UIModel
{
    using System;
    using System.Diagnostics;
    using System.Linq;

    [Class(Name = "UIMCmdPanel")]
    [System.Windows.Markup.ContentProperty(nameof(Items))]
    public class UIMCmdPanel : UIMComplexItem, UIMCmdTarget
    {
        /// <summary>
        /// StartPanelSearch casts this element to CmdPanel when recording a search; any other
        /// element type passes null to the recorder.
        /// </summary>
        public System.Windows.FrameworkElement UI { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Assigning a new toolbar clears the old toolbar's Owner before pointing the new one's
        /// Owner at this panel; assigning the instance already held does nothing.
        /// </summary>
        public UIMToolBar ToolBar
        {
            get { return _ToolBar; }
            set
            {
                if (_ToolBar != value)
                {
                    if (_ToolBar != null) { _ToolBar.Owner = null; }
                    _ToolBar = value;
                    if (_ToolBar != null) { _ToolBar.Owner = this; }
                }
            }
        }
        private UIMToolBar _ToolBar;

        /// <summary>
        /// The toolbar, header group, active editor and active select button are disposed only on
        /// the disposing path, and before the base class disposes its own state.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _ToolBar?.Dispose();
                _HeaderGroup?.Dispose();
                _ActiveEditor?.Dispose();
                _ActiveSelectButton?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Uses the same detach-then-attach pattern as ToolBar, but through Parent, and the header
        /// group stays outside Items, so FindItem and ForEach reach it separately.
        /// </summary>
        public UIMHeaderGroup HeaderGroup
        {
            get { return _HeaderGroup; }
            set
            {
                if (_HeaderGroup != value)
                {
                    if (_HeaderGroup != null) { _HeaderGroup.Parent = null; }
                    _HeaderGroup = value;
                    if (_HeaderGroup != null) { _HeaderGroup.Parent = this; }
                }
            }
        }
        private UIMHeaderGroup _HeaderGroup;

        /// <summary>
        /// The key is the fixed id UIMCommandControlGroup gives itself in its constructor; an item
        /// found under it that is not a command control group yields null through the as cast.
        /// </summary>
        public UIMCommandControlGroup CommandControlGroup { get { return Items["UIMCommandControlGroupId"] as UIMCommandControlGroup; } }
        /// <summary>
        /// SetupContextMenu fills this from Items when it is still null, so it can be set either by
        /// internal code or by that lookup.
        /// </summary>
        public UIMContextMenuGroup DropdownMenuGroup { get; internal set; }
        /// <summary>
        /// Returns true when there is no dropdown menu. Otherwise it returns the check state of the
        /// first ENTER_COMMITS_COMMAND entry that is a UIMContextMenuItem, with an unset (null)
        /// check counting as false, and returns false when no such entry exists.
        /// </summary>
        public bool EnterKeyToCommit()
        {
            if (DropdownMenuGroup == null) { return true; }

            foreach (UIMItem item in DropdownMenuGroup.Items)
            {
                if ("ENTER_COMMITS_COMMAND" == item.Id)
                {
                    if (item is UIMContextMenuItem ctxItem)
                    {
                        return ctxItem.IsChecked.HasValue && ctxItem.IsChecked.Value; ;
                    }
                }
            }
            return false;
        }
        public bool EnableRoutingUnhandledKeyboardMessages { get; set; }

        /// <summary>
        /// Passed to _NotifyPropertyChanged so listeners can compare the changed property name
        /// against this constant.
        /// </summary>
        public const string ActiveSelectButtonPropertyName = "ActiveSelectButton";
        /// <summary>
        /// A change notification is raised only when a different button is assigned, so reassigning
        /// the current one stays silent.
        /// </summary>
        public UIMSelectButton ActiveSelectButton
        {
            get { return _ActiveSelectButton; }
            internal set
            {
                if (_ActiveSelectButton != value)
                {
                    _ActiveSelectButton = value;
                    _NotifyPropertyChanged(ActiveSelectButtonPropertyName);
                }
            }
        }
        private UIMSelectButton _ActiveSelectButton;

        /// <summary>
        /// Backing field for ActiveEditor, also disposed together with the panel.
        /// </summary>
        private UIMEditor _ActiveEditor;

        /// <summary>
        /// Each read runs a FindItem tree search for the PRESET_SELECTOR id, covering base items
        /// first and then the header group, so callers that read this property several times search
        /// several times; it is null when the item is missing or is not a UIMPreset.
        /// </summary>
        public UIMPreset Preset
        {
            get { return this.FindItem(x => string.Equals(x.Id, "PRESET_SELECTOR")) as UIMPreset; }
        }

        /// <summary>
        /// Passing true collapses the preset selector and false makes it visible; a panel without
        /// one is left unchanged.
        /// </summary>
        public void HidePresets(bool bHide)
        {
            if (this.Preset == null) { return; }
            if (bHide)
            {
                this.Preset.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.Preset.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Base setup runs first; the title is then replaced only by a non-empty title from a
        /// UIMCmdPanelMeta, so other meta types or an empty title keep the current value.
        /// </summary>
        public override void SetupUI(UIMItemMeta meta)
        {
            base.SetupUI(meta);

            UIMCmdPanelMeta panelMeta = meta as UIMCmdPanelMeta;
            if (panelMeta != null && !string.IsNullOrEmpty(panelMeta.Title))
            {
                this.Title = panelMeta.Title;
            }
        }

        /// <summary>
        /// A match among the base items wins over one in the header group; the toolbar, which
        /// ForEach visits, is not searched here.
        /// </summary>
        public override UIMItem FindItem(System.Func<UIMItem, bool> predicate)
        {
            UIMItem item = base.FindItem(predicate);
            if (item != null) { return item; }
            return HeaderGroup?.FindItem(predicate);
        }

        /// <summary>
        /// Visits the base items, then the toolbar, then the header group, in that order;
        /// DisposeUI, SetCommitError and the continue command's button list depend on this covering
        /// all three.
        /// </summary>
        public override void ForEach(Action<UIMItem> action)
        {
            base.ForEach(action);
            _ToolBar_ForEach(action);
            HeaderGroup?.ForEach(action);
        }

        private void _ToolBar_ForEach(Action<UIMItem> action)
        {
            if (_ToolBar != null)
            {
                _ToolBar.ForEach(action);
            }
        }

        public void SetupContextMenu()
        {
            // in case of 'restore dialog' function, the menu group may not be found in Items yet
            // So here make sure to find it anyway.
            if (DropdownMenuGroup == null)
            {
                foreach (var item in Items)
                {
                    if (item is UIMContextMenuGroup)
                    {
                        DropdownMenuGroup = item as UIMContextMenuGroup;
                        break;
                    }
                }
            }

            // A panel with no context menu group anywhere in Items gets no menu setup at all.
            if (DropdownMenuGroup == null)
                return;

            Debug.Assert(DropdownMenuGroup != null);
            // The found group is given a fixed id and new-item highlighting before the generic
            // entries are merged in.
            DropdownMenuGroup.Id = "AdvancedDropdownMenu";
            DropdownMenuGroup.CalculateHighlightNew = true;

            // Make DropdownMenuGroup include all the generic UIMs.
            UIMContextMenuGroup uimGroup = Module.GenericContextMenuResource["GenericContextMenuGroup"] as UIMContextMenuGroup;
            // The generic group comes from a shared module resource; its items are added to this
            // panel's menu group rather than duplicated here.
            foreach (UIMItem item in uimGroup.Items)
            {
                // An entry is taken only when its flag on the group asks for it: help and library
                // location need their bool flags set, hide-presets needs HidePresets to have a
                // value, and the enter-commit entry and both global-setting markers need
                // EnterCommit to have a value.
                if ((item.Id == "CM_DEFAULT_HELP" && DropdownMenuGroup.WithHelpMenu) || // Help
                item.Id == "CM_LIBRARY_LOCATION" && DropdownMenuGroup.LibraryLocation ||
                (item.Id == "CM_DEFAULT_HIDE_PRESETS" && DropdownMenuGroup.HidePresets != null) ||
                (item.Id == "ENTER_COMMITS_COMMAND" && DropdownMenuGroup.EnterCommit != null) ||
                (item.Id == "GLOBAL_SETTING_START" && DropdownMenuGroup.EnterCommit != null) ||
                (item.Id == "GLOBAL_SETTING_END" && DropdownMenuGroup.EnterCommit != null))
                {
                    UIMContextMenuItem ctxItem = item as UIMContextMenuItem;
                    if (ctxItem != null)
                    {
                        DropdownMenuGroup.Items.Add(ctxItem);

                        if (item.Id == "CM_DEFAULT_HIDE_PRESETS")
                        {
                            // The hide-presets check is reset to null so the step below can tell
                            // whether LoadCheckStateFromXml restored a saved value.
                            ctxItem.IsChecked = null;
                        }
                    }
                    // Separators among the selected entries are merged as well, so the group keeps
                    // the generic layout around the chosen items.
                    UIMSeparator spt = item as UIMSeparator;
                    if (spt != null)
                        DropdownMenuGroup.Items.Add(spt);
                }
            }

            DropdownMenuGroup.CollapseSeparators();

            // Bindings are created only after the merge, so the generic entries added above get
            // bindings too.
            UIMBinding.UIMItemBindingUtil.CreateDefaultBindings(DropdownMenuGroup);


            // Saved check states are loaded after binding; this is the step that can give the
            // hide-presets item a non-null check.
            Util.CmdSettingsCoordinator.Instance.LoadCheckStateFromXml(this);

            // With no restored state the group's HidePresets default is applied before presets are
            // shown or hidden; for example, HidePresets true and nothing saved sets the check to
            // true and collapses the preset selector.
            if (DropdownMenuGroup.HidePresets != null)
            {
                foreach (var item in uimGroup.Items)
                {
                    if (item.Id == "CM_DEFAULT_HIDE_PRESETS")
                    {
                        UIMContextMenuItem ctxItem = item as UIMContextMenuItem;
                        if (ctxItem != null)
                        {
                            if (ctxItem.IsChecked == null)
                            {
                                ctxItem.IsChecked = DropdownMenuGroup.HidePresets.Value;
                            }
                            this.HidePresets(ctxItem.IsChecked.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes every item ForEach reaches, which includes toolbar and header group items; null
        /// entries are skipped.
        /// </summary>
        public void DisposeUI()
        {
            this.ForEach(x => { if (x != null) x.Dispose(); });

        }

        /// <summary>
        /// Pushes the commit-error flag to every select button ForEach reaches, wherever it sits in
        /// the tree.
        /// </summary>
        public void SetCommitError(bool value)
        {
            this.ForEach(x =>
            {
                if (x is UIMSelectButton)
                {
                    ((UIMSelectButton)x).CommitError = value;
                }

            });
        }

        public int PresetVersion { get; internal set; }

        public int OptionVersion { get; internal set; }

        public Preset.AdCmdPresetSet.EPresetValidationMode PresetValidationMode { get; internal set; }

        public bool ForceStartWithDefaultPreset { get; internal set; }

        // Dialog name used for the recording, also displayed in debug messages
        public string DialogName { get; set; }

        public string CommandId { get; set; }
        public string PresetFileName { get; set; }
        /// <summary>
        /// Only deactivation acts, closing the floating controller singleton with fixed arguments;
        /// activation changes nothing.
        /// </summary>
        public void SetIsActiveTabPane(bool bIsActiveTabPane)
        {
            if (!bIsActiveTabPane)
            {
                Autodesk.UIModel.FloatingRvec.FloatingRvecControler.Instance.Close(true, false, true);
            }
        }

        /// <summary>
        /// Keeps at most one editor active: the previous editor gets IsActive false before the new
        /// one gets IsActive true, and assigning null just deactivates the previous one.
        /// </summary>
        public UIMEditor ActiveEditor
        {
            get { return this._ActiveEditor; }
            internal set
            {
                if (this._ActiveEditor != value)
                {
                    if (this._ActiveEditor != null) { this._ActiveEditor.IsActive = false; }
                    this._ActiveEditor = value;
                    if (value != null) { value.IsActive = true; }
                }
            }
        }

        /// <summary>
        /// Overrides the base lookup so the panel answers as its own command target.
        /// </summary>
        protected override UIMCmdTarget _GetCmdTargetOverride() { return this; }

        public event System.EventHandler<UIMNotifyEventArgs> NotifyEvent;
        /// <summary>
        /// The command item, when given, takes precedence over item as the key for blocking.
        /// Returns false without notifying when both are null or when the blocker reports this
        /// item, panel and code as already in progress; otherwise returns true, even if nobody is
        /// subscribed.
        /// </summary>
        public bool fire_NotifyEvent(EUIMNotifyCode code, UIMItem item, UIMItem cmdItem = null, UIMNotifyEventOutputBase output = null)
        {
            UIMItem inputItem = cmdItem != null ? cmdItem : item;
            if (inputItem == null || RecursiveMessageBlockerBase<UIMRecursiveMessageBlockerInfo>.ShouldBlockNotification(new UIMRecursiveMessageBlockerInfo(inputItem, this, code))) { return false; }

            // The hide-presets menu click is applied before and regardless of subscribers.
            _Handle_HidePreset(cmdItem);

            // The blocker is created only around the handler calls and disposed after them,
            // including the HUD update below.
            if (NotifyEvent != null)
            {
                using (var blocker = new UIMRecursiveMessageBlocker(inputItem, this, code))
                {
                    NotifyEvent(this, new UIMNotifyEventArgs(code, this, item, cmdItem, output));

                    // Notify HUD App user action on RVEC control to indicate the deactivation state of this RVEC
                    if ((code == EUIMNotifyCode.IsActiveChanged) && inputItem != null && inputItem.ShownOnHUD
                        && (inputItem is UIMRvec))
                    {
                        // The HUD is told about active-state changes only for RVEC items shown on
                        // it, and only when the event has subscribers, since this sits inside that
                        // branch.
                        HUD.HUDController.Instance.OnItemActiveStateChanged(inputItem, ((UIMRvec)inputItem).IsActive);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Applies a hide-presets menu click to the menu item's root panel, not necessarily this
        /// one; an unset (null) check is ignored.
        /// </summary>
        private void _Handle_HidePreset(UIMItem cmdItem)
        {
            UIMContextMenuItem item = cmdItem as UIMContextMenuItem;
            if (item != null && item.Id == "CM_DEFAULT_HIDE_PRESETS")
            {
                if (item.IsChecked.HasValue)
                {
                    UIMCmdPanel panel = item.GetRoot();
                    if (panel != null)
                    {
                        panel.HidePresets(item.IsChecked.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Raises the event outside the recursion blocker and skips null arguments; any exception
        /// thrown here, including from handlers, is swallowed so ADP event handling cannot disturb
        /// the caller.
        /// </summary>
        internal void fire_NotifyADPEvent(UIMADPNotifyEventArgs e)
        {
            if (e == null)
                return;

            try
            {
                NotifyEvent.Invoke(this, e);
            }
            catch (System.Exception)
            {
                // Prevent exceptions caused by ADP event firing processes from affecting other features
            }
        }

        // The listener for the keyboard panel navigation events
        public abstract class IKeyboardNavigationListener
        {
            // The protected members for derived listener classes to store the associated UIMCmdPanel and CmdPanel objects
            protected UIMCmdPanel PanelModel;
            protected CmdPanel PanelCtrl;

            // Handle the panel navigation request, and return whether to terminate (bypass) the rest of default handling process for this request
            public abstract bool HandleNavigationRequest(System.Windows.FrameworkElement focusedElement, System.Windows.Input.FocusNavigationDirection direction);

            // The common routine for the initialization of the listener, should be called to set up proper association for the listener
            public void Initialize(UIMCmdPanel panelModel, CmdPanel panelCtrl)
            {
                PanelModel = panelModel;
                PanelCtrl = panelCtrl;
            }
        }

        // Specify the listener for the keyboard panel navigation events
        public IKeyboardNavigationListener KeyboardNavigationListener { get; set; }

        #region Search

        /// <summary>
        /// Raised only when a search actually ran, after the SearchCompleted notification; an empty
        /// key or a non-searchable panel returns before it.
        /// </summary>
        public event EventHandler SearchComplete;

        /// <summary>
        /// eSearching is held only while StartPanelSearch walks the tree, so a reentrant call made
        /// during that walk returns false.
        /// </summary>
        private enum SearchState
        {
            eNotStarted,
            eSearching,
            eCompleted,
        }

        public string DefaultSystemPresetId { get; internal set; } = "A9D066F2-1C7D-4E18-AEED-F7BC21143FA4";
        public string InitialSystemPresetId { get; internal set; } = string.Empty;
        /// <summary>
        /// When false, StartPanelSearch still clears earlier results but performs no new search.
        /// </summary>
        public override bool IsSearchable { get; set; } = true;
        /// <summary>
        /// Holds the trimmed key of the last search that ran; ClearPanelSearchResult empties it,
        /// and IsInSearchState and RestartPanelSearch read it.
        /// </summary>
        private string SearchKey { get; set; } = string.Empty;
        private SearchState SearchStatus { get; set; } = SearchState.eNotStarted;
        /// <summary>
        /// Items this search collapsed, which ClearPanelSearchResult makes visible again.
        /// </summary>
        private UIMItemCollection FilteredItems { get; set; } = new UIMItemCollection();
        /// <summary>
        /// Expanders this search opened, which ClearPanelSearchResult collapses again.
        /// </summary>
        private UIMItemCollection ExpandedItems { get; set; } = new UIMItemCollection();

        /// <summary>
        /// Previous results are cleared first, so an empty or whitespace-only key just resets the
        /// panel and returns true; a key such as "  bolt " is searched as "bolt". Returns false
        /// only when a search is already in progress.
        /// </summary>
        public bool StartPanelSearch(string searchKey)
        {
            if (SearchStatus == SearchState.eSearching)
            {
                Debug.WriteLine("Previous search (Method 3) is not complete, please try later");
                return false;
            }

            ClearPanelSearchResult();
            searchKey = searchKey.Trim();

            if (string.IsNullOrEmpty(searchKey) || !IsSearchable)
            {
                return true;
            }

            SearchKey = searchKey;
            SearchStatus = SearchState.eSearching;
            SearchTextFilter filter = new SearchTextFilter(searchKey);
            Util.ADPUtil.PP_RecordControlClick(this.UI as CmdPanel, "AControlName", "PPSearch", "SearchKey", searchKey);

            // preset is still shown
            if (Preset != null && Preset.Visibility == System.Windows.Visibility.Visible)
            {
                // A visible preset selector is collapsed and tracked like a filtered item, so
                // clearing restores it; one already hidden, for example by the hide-presets
                // option, is not tracked and stays hidden after clearing.
                Preset.Visibility = System.Windows.Visibility.Collapsed;
                FilteredItems.Add(Preset);
            }

            // Search
            foreach (UIMItem control in Items)
            {
                // Each top-level item is searched; whether it matched is not needed at this level.
                Search(control, filter);
            }

            // Subscriptions are added only after the walk, so the collapsing and expanding done by
            // Search itself cannot trigger Item_PropertyChanged and drop those items again.
            foreach (var item in FilteredItems)
            {
                item.PropertyChanged += Item_PropertyChanged;
            }
            foreach (var item in ExpandedItems)
            {
                item.PropertyChanged += Item_PropertyChanged;
            }
            SearchStatus = SearchState.eCompleted;

            // Update item search status
            root_Fire_NotifyEvent(EUIMNotifyCode.SearchCompleted, null);

            SearchComplete?.Invoke(this, System.EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Restores filtered items to Visible and collapses the expanders the search opened.
        /// Expanded items are reset inside the same count check, so they are reset only when at
        /// least one item was filtered.
        /// </summary>
        public void ClearPanelSearchResult()
        {
            SearchKey = System.String.Empty;

            if (FilteredItems.Count > 0)
            {
                // The list is copied and cleared before restoring, so changes made while restoring
                // cannot alter the collection being enumerated.
                var temp = FilteredItems.ToList();
                FilteredItems.Clear();
                foreach (UIMItem item in temp)
                {
                    item.PropertyChanged -= Item_PropertyChanged;
                    item.Visibility = System.Windows.Visibility.Visible;
                }
                // Each handler is removed before its item is changed, so restoring does not
                // re-enter Item_PropertyChanged.
                foreach (UIMItem item in ExpandedItems)
                {
                    item.PropertyChanged -= Item_PropertyChanged;

                    UIMExpander expander = item as UIMExpander;
                    if (expander != null)
                        expander.IsExpanded = false;
                }
                ExpandedItems.Clear();
            }
        }

        /// <summary>
        /// Works even though StartPanelSearch empties SearchKey, because the stored key has already
        /// been passed as the argument; with no earlier search this just clears and returns true.
        /// </summary>
        public bool RestartPanelSearch()
        {
            return StartPanelSearch(SearchKey);
        }

        /// <summary>
        /// True from a search with a non-empty key until ClearPanelSearchResult runs.
        /// </summary>
        public bool IsInSearchState()
        {
            return !string.IsNullOrEmpty(SearchKey);
        }

        /// <summary>
        /// When something else changes a filtered item's visibility or an expander's IsExpanded
        /// while results are applied, that item is unsubscribed and dropped from its list, so
        /// clearing will not overwrite the later change. A null property name is ignored.
        /// </summary>
        private void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == null)
                return;

            if (e.PropertyName == VisibilityPropertyName)
            {
                UIMItem item = sender as UIMItem;
                if (item != null)
                {
                    item.PropertyChanged -= Item_PropertyChanged;
                    FilteredItems.Remove(item);
                }
            }
            else if (e.PropertyName == "IsExpanded")
            {
                UIMExpander expander = sender as UIMExpander;
                if (expander != null)
                {
                    expander.PropertyChanged -= Item_PropertyChanged;
                    ExpandedItems.Remove(expander);
                }
            }
        }

        /// <summary>
        /// Returns whether anything in the subtree matched. An item that is a search target is
        /// treated only as a target, even if it is also a complex item.
        /// </summary>
        private bool Search(UIMItem item, SearchTextFilter filter)
        {
            // Hidden or non-searchable items, and everything below them, count as not matched and
            // are not added to FilteredItems, so clearing never makes them visible.
            if (item.Visibility != System.Windows.Visibility.Visible || !item.IsSearchable)
            {
                return false;
            }

            ISearchTarget target = item as ISearchTarget;
            if (target != null) // target
            {
                // Only eNotMatched collapses the item; any other result keeps it visible, but only
                // eMatched counts as a match for the parent.
                SearchResult ret = filter.Qualify(target.SearchContent);
                if (ret == SearchResult.eNotMatched)
                {
                    item.Visibility = System.Windows.Visibility.Collapsed;
                    FilteredItems.Add(item);
                }
                return ret == SearchResult.eMatched;
            }
            else if (item is UIMComplexItem) // Complex item, recurse into this
            {
                // Complex items are never collapsed themselves, even when no child matches.
                bool ret = false;
                foreach (var child in (item as UIMComplexItem).Items)
                {
                    // The compound assignment still calls Search for every child after a match, so
                    // all non-matching siblings are collapsed too.
                    ret |= Search(child, filter);
                }
                // For example, an expander with children A (matched) and B (not matched) collapses
                // B, expands itself, records both, and returns true; an expander that was already
                // open is not recorded, so clearing leaves it open.
                if (ret)
                {
                    UIMExpander controlHeader = item as UIMExpander;
                    if (controlHeader != null && controlHeader.IsExpanded == false)
                    {
                        controlHeader.IsExpanded = true;
                        ExpandedItems.Add(item);
                    }
                }
                return ret;
            }
            return false;
        }
        #endregion
    }
}
