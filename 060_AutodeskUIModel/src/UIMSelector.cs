using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;

using Autodesk.UIModel.Events;
using Autodesk.UIModel.Preset;

using System.Threading.Tasks;




namespace Autodesk.UIModel
{
    /// <summary>
    /// A selector user interface model item.Use this model to implement all kind of different UI and functionalities,
    /// include dropdown-list, spin button, controlling object's behavior, property and material selection, and/or 
    /// other features.
    /// 
    /// If we have a colleault called Selection Button, with a flyout menu with many different command buttons showing as an icon tile,
    /// with a optional inline flyout for quick image view. we can use a selector on top to define the behavior of that toggle button
    /// once user clicked it.
    /// 
    /// At the same time, we can also define the behavior of Selection Button as well: it can be the SelectionButtonItem model now, but 
    /// we can also define another way of expression such as SelectionButtonRibbonFlyout model or SelectionButtonCmdPanelFlyout model and etc.
    /// In this way, the command manager is in charge of mapping the generic model text into host-specific UI component during the deployment.
    /// 
    /// In prictical, in most cases it's recommended to use UIMSelector together with special model UIMSelectionButton, which will visualize 
    /// UIMSelectorItems as individual buttons and configur the UI with specified layout. If this is the case, the associated command's default delegates
    /// can usually used directly. If we decide use another way to implement the host- based UI tempate, we will need to implement associated adaptors to 
    /// execute the default behavior of selector.
    /// </summary>
    [Autodesk.UIModel.ClassAttribute(Name = "UIMSelector")]
    [ContentProperty("Items")]
    public class UIMSelector : UIMComplexItem, ISearchTarget, ISearchContentProvider, IAutoCompleteProvider
    {
        /// <summary>
        /// Re-entrancy guard for the Value setter. The count is static, so every UIMSelector shares
        /// it: while any instance holds a lock, a changing Value assignment on any selector is
        /// dropped. Each instance must be disposed exactly once, which the using block in the Value
        /// setter does.
        /// </summary>
        private class ValueUpdateLock : IDisposable
        {
            static int _LockCount = 0;

            public ValueUpdateLock()
            {
                _LockCount++;
            }
            public void Dispose()
            {
                _LockCount--;
            }

            public static bool IsLocked()
            {
                if (_LockCount > 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Immediate raises the selection message on every SelectedIndex change. Delay restarts a
        /// one-second timer so the message is raised once the changes stop. Any other mode raises
        /// nothing from here.
        /// </summary>
        public EChangeNotifyMode ChangeNotifyMode { get; set; } = EChangeNotifyMode.Immediate;

        private DispatcherTimer _DelayNotifySelectionChangeTimer;


        /// <summary>
        /// Switching is turned off before ViewType is set, matching the state that IsEditable
        /// enforces. Both handlers are subscribed before anything else can change Items or
        /// SelectedIndex.
        /// </summary>
        public UIMSelector()
        {
            this.CanSwitchViewType = false;
            this.ViewType = UIMSelectorViewType.DropdownList;
            
            this.PropertyChanged += this.OnPropertyChanged;
            this.Items.CollectionChanged += this.Items_CollectionChanged;
            
            this.Template = Autodesk.UIModel.UITemplate.SelectorDefault;
            this.InPreset = true;

            // The filter goes on the default view of Items, so every binding that uses that view
            // sees it. Non-UIMItem objects are always hidden. In FileDropdownList, separators are
            // always hidden. In DropdownList, separators are shown only when
            // ShowSeparatorInDropDown is set. In other views, separators pass to the Visibility
            // check like any item. The filter only re-runs on Refresh.
            CollectionView stContainer = this.GetCollectionView();
            if (null != stContainer && stContainer.CanFilter)
            {
                stContainer.Filter = x =>
                    {
                        if (this.ViewType == UIMSelectorViewType.DropdownList || this.ViewType == UIMSelectorViewType.FileDropdownList)
                        {
                            //we handle separator here. In dropdown views, please set ShowSeparatorInDropDown property accordingly.
                            UIMSeparator separator = x as UIMSeparator;
                            if (null != separator)
                            {
                                return this.ViewType == UIMSelectorViewType.DropdownList && this.ShowSeparatorInDropDown;
                            }
                        }

                        UIMItem item = x as UIMItem;
                        return null != item && item.Visibility == System.Windows.Visibility.Visible;
                    };
            }

            // DispatcherTimer ticks on the dispatcher of the creating thread, so the selector
            // should be built on the UI thread. The Stop call leaves the timer idle until the
            // first delayed change.
            this._DelayNotifySelectionChangeTimer = new DispatcherTimer();
            this._DelayNotifySelectionChangeTimer.Tick += this._DelayNotifySelectionChangeTimer_Tick;
            this._DelayNotifySelectionChangeTimer.Interval = new TimeSpan(0, 0, 0, 1);
            this._DelayNotifySelectionChangeTimer.Stop();

            // Text input and key-down commands can execute only while IsEditable is set. Lost
            // focus always executes.
            PreviewTextInputCommand = new UIMRelayCommand(_OnExecutePreviewTextInput, _OnCanExecutePreviewTextInputCommand);
            LostKeyboardFocusCommand = new UIMRelayCommand(_OnExecuteLostKeyboardFocusCommand);
            KeyDownCommand = new UIMRelayCommand(_OnExecuteKeyDownCommand, _OnCanExecuteKeyDownCommand);
        }

        /// <summary>
        /// Returns null when the default view of Items is not a CollectionView. Callers check for
        /// this.
        /// </summary>
        internal CollectionView GetCollectionView()
        {
            return CollectionViewSource.GetDefaultView(this.Items) as CollectionView;
        }


        #region Interaction

        /// <summary>
        /// This command is bond with TextBox Preview_TextInput route event handler
        /// Do NOT use it directly from user interaction command
        /// </summary>
        public ICommand PreviewTextInputCommand { get; private set; }

        /// <summary>
        /// A parameter of another type reaches the core method as null.
        /// </summary>
        private void _OnExecutePreviewTextInput(object parameter)
        {
            _OnPreviewTextInputCore(parameter as TextCompositionEventArgs);
        }
        private bool _OnCanExecutePreviewTextInputCommand()
        {
            return IsEditable;
        }

        /// <summary>
        /// This command is bond with route event LostKeyboardFocus event handler
        /// Do NOT use it directly from user interaction command
        /// Be aware that we won't hooktextbox focus event because the notify event of LostKeyboardFocus will be consummed by
        /// the control and will NOT be propagated to parents. 
        /// </summary>
        public ICommand LostKeyboardFocusCommand { get; private set; }

        private void _OnExecuteLostKeyboardFocusCommand(object parameter)
        {
            _OnLostKeyboardFocusCore(parameter as KeyboardFocusChangedEventArgs);
        }

        /// <summary>
        /// This command is bond with route event PreviewKeyDown event handler
        /// Do NOT use it directly from user interaction command
        /// Be aware that we won't hooktextbox focus event because the notify event of LostKeyboardFocus will be consummed by
        /// the control and will NOT be propagated to parents. 
        /// </summary>
        public ICommand KeyDownCommand { get; private set; }

        private void _OnExecuteKeyDownCommand(object parameter)
        {
            _OnKeyDownCore(parameter as System.Windows.Input.KeyEventArgs);
        }

        private bool _OnCanExecuteKeyDownCommand()
        {
            return IsEditable;
        }

        /// <summary>
        /// The default core methods ignore their arguments and only raise the notify code. Override
        /// them to use the event data.
        /// </summary>
        protected virtual void _OnPreviewTextInputCore(TextCompositionEventArgs e)
        {
            root_Fire_NotifyEvent(EUIMNotifyCode.PreviewTextInput, null, null);
        }

        protected virtual void _OnLostKeyboardFocusCore(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            root_Fire_NotifyEvent(EUIMNotifyCode.LostKeyboardFocus, null, null);
        }

        protected virtual void _OnKeyDownCore(System.Windows.Input.KeyEventArgs e)
        {
            root_Fire_NotifyEvent(EUIMNotifyCode.KeyDown, null, null);
        }
        #endregion

        /// <summary>
        /// Only SelectedIndex changes are handled. In Delay mode, Stop then Start resets the
        /// countdown. For example, changes at 0, 0.4 and 0.8 s produce a single message at about
        /// 1.8 s.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Compare(e.PropertyName, UIMSelector.SelectedIndexPropertyName) == 0)
            {
                if (this.ChangeNotifyMode == EChangeNotifyMode.Immediate)
                {
                    this.fire_SelectionChangedMessage();
                    return;
                }

                if (this.ChangeNotifyMode == EChangeNotifyMode.Delay)
                {
                    this._DelayNotifySelectionChangeTimer.Stop();
                    this._DelayNotifySelectionChangeTimer.Start();
                }
            }
        }

        /// <summary>
        /// Fires only while a delayed message is pending, so calling it in Immediate mode or twice
        /// never sends a duplicate. The timer tick also routes through here.
        /// </summary>
        public void CommitDelayedSelection()
        {
            if (this._DelayNotifySelectionChangeTimer.IsEnabled == true)
            {
                this._DelayNotifySelectionChangeTimer.Stop();
                this.fire_SelectionChangedMessage();
            }
        }
        
        /// <summary>
        /// Text AutoComplete
        /// </summary>
        public void AutoSelect()
        {
            // Only for editable selectors with a non-empty Value. Matching here is case-sensitive,
            // unlike the case-insensitive lookup in the Value setter. Assigning SelectedItem also
            // registers clicks.
            if (!_IsEditable)
                return;
            if (string.IsNullOrEmpty(_Value))
                return;
            UIMItem? item = this.FindItem(x => { return string.Equals(_Value, x.Text); });
            if (item != null)
                this.SelectedItem = item;
        }
        
        private void _DelayNotifySelectionChangeTimer_Tick(object sender, EventArgs e)
        {
            this.CommitDelayedSelection();
        }

        /// <summary>
        /// Reset clears the selection. Add and Remove only track separators, so that a separator's
        /// visibility change can re-run the filter. SelectedIndex is positional and is not shifted
        /// here, so inserting or removing before it changes which item it points at. Replace and
        /// Move are not handled.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this.SelectedIndex = -1;
                return;
            }

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (object item in e.NewItems)
                {
                    //is need to observe visibility change
                    UIMSeparator separator = item as UIMSeparator;
                    if (null != separator)
                    {
                        separator.PropertyChanged += this.Separator_VisibilityChanged;
                    }
                }
                return;
            }
            

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (object item in e.OldItems)
                {
                    //is need to observe visibility change
                    UIMSeparator separator = item as UIMSeparator;
                    if (null != separator)
                    {
                        separator.PropertyChanged -= this.Separator_VisibilityChanged;
                    }
                }
            }


        }

        /// <summary>
        /// Only Visibility changes matter. Refresh re-applies the filter to the whole view.
        /// </summary>
        private void Separator_VisibilityChanged(object sender, PropertyChangedEventArgs e)
        {
            if (0 != string.Compare(e.PropertyName, UIMItem.VisibilityPropertyName))
                return;

            CollectionView stContainer = this.GetCollectionView();
            if (null != stContainer)
            {
                stContainer.Refresh();
            }
        }
        /// <summary>
        /// In ButtonClicked mode, ButtonClicked is raised first with the selected item (null when
        /// nothing is selected), then SelectionChanged. Other behavior values raise nothing.
        /// </summary>
        internal void fire_SelectionChangedMessage()
        {
            switch (this.BehaviorMode)
            {
                case ESelectorBehavior.SelectionChanged:
                    {
                        this.root_Fire_NotifyEvent(EUIMNotifyCode.SelectionChanged,null,null);
                    }
                    break;
                case ESelectorBehavior.ButtonClicked:
                    {
                        this.root_Fire_NotifyEvent(EUIMNotifyCode.ButtonClicked, this.SelectedItem,null);
                        this.root_Fire_NotifyEvent(EUIMNotifyCode.SelectionChanged, null, null);
                    }
                    break;
            }
        }

        /// <summary>
        /// For an editable selector, text search is on only while the dropdown is open.
        /// </summary>
        private void fire_DropDownMessage()
        {
            if (this._IsEditable == true)
                this.IsTextSearchEnabled = this._IsDropDownOpen;

            this.root_Fire_NotifyEvent(this._IsDropDownOpen == true ? EUIMNotifyCode.DropDownOpen : EUIMNotifyCode.DropDownClose,null,null);
        }

        #region IsEditable

        public const string IsEditablePropertyName = "IsEditable";

        private bool _IsEditable = false;

        /// <summary>
        /// Turning editing on forces DropdownList and blocks view switching. Turning it off
        /// restores neither setting.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return _IsEditable;
            }
            set
            {
                if (_IsEditable != value)
                {
                    _IsEditable = value;
                    if(_IsEditable)
                    {
                        this.CanSwitchViewType = false;
                        this.ViewType = UIMSelectorViewType.DropdownList;
                    }
                    _NotifyPropertyChanged(IsEditablePropertyName);
                }
            }
        }

        #endregion

        #region IsTextSearchEnabled

        private const string IsTextSearchEnabledPropertyName = "IsTextSearchEnabled";

        private bool _IsTextSearchEnabled = true;

        public bool IsTextSearchEnabled
        {
            get
            {
                return this._IsTextSearchEnabled;
            }
            set
            {
                if (this._IsTextSearchEnabled != value)
                {
                    this._IsTextSearchEnabled = value;
                    this._NotifyPropertyChanged(UIMSelector.IsTextSearchEnabledPropertyName);
                }
            }
        }

        #endregion


        /// <summary>
        /// When editable, the selection is read from the active UI through a model event whose
        /// handler fills ev.Selection. Otherwise the getter returns (-1, -1) and the setter does
        /// nothing.
        /// </summary>
        public UIMEditorSelection Selection
        {
            get
            {
                if (this.IsEditable == true)
                {
                    Autodesk.UIModel.Events.EditorGetSelectionEventArgs ev = new Autodesk.UIModel.Events.EditorGetSelectionEventArgs();
                    ev.UIType = this.ActiveUIType;
                
                    this.fire_ModelEvent(ev);
                    return ev.Selection;
                }
                else
                {
                    return new UIMEditorSelection(-1, -1);
                }
            }
            set
            {
                if (this.IsEditable == true)
                {
                    Autodesk.UIModel.Events.EditorSetSelectionEventArgs ev = new Autodesk.UIModel.Events.EditorSetSelectionEventArgs();
                    ev.Selection = value;
                    ev.UIType = this.ActiveUIType;
                    this.fire_ModelEvent(ev);
                }
            }
        }


        #region PasteFileMode

        private const string PasteFileModePropertyName = "PasteFileMode";

        private EPasteFileMode _PasteFileMode;

        public EPasteFileMode PasteFileMode
        {
            get
            {
                return this._PasteFileMode;
            }
            set
            {
                if (this._PasteFileMode != value)
                {
                    this._PasteFileMode = value;
                    this._NotifyPropertyChanged(UIMSelector.PasteFileModePropertyName);
                }
            }
        }

        #endregion

        #region IsDropDownOpen

        public const String IsDropDownOpenPropertyName = "IsDropDownOpen";

        private bool _IsDropDownOpen = false;

        public bool IsDropDownOpen
        {
            get
            {
                return _IsDropDownOpen;
            }
            set
            {
                if (_IsDropDownOpen != value)
                {
                    _IsDropDownOpen = value;
                    this._NotifyPropertyChanged(UIMSelector.IsDropDownOpenPropertyName);

                    this.fire_DropDownMessage();
                }
            }
        }

        #endregion

        #region IsAutoCompleteEnabled

        public const String IsAutoCompleteEnabledPropertyName = "IsAutoCompleteEnabled";

        private bool _IsAutoCompleteEnabled = false;

        public bool IsAutoCompleteEnabled
        {
            get
            {
                return _IsAutoCompleteEnabled;
            }
            set
            {
                if (this._IsAutoCompleteEnabled != value)
                {
                    this._IsAutoCompleteEnabled = value;
                    this._NotifyPropertyChanged(UIMSelector.IsAutoCompleteEnabledPropertyName);
                }
            }
        }

        #endregion

        #region IsAutoCompleteOpen

        public const String IsAutoCompleteOpenPropertyName = "IsAutoCompleteOpen";

        /// <summary>
        /// Write-only. The value is forwarded to the active UI as a model event and is not stored.
        /// </summary>
        public bool IsAutoCompleteOpen
        {
            set
            {
                Autodesk.UIModel.Events.EditorSetAutoCompletOpenArgs ev = new Autodesk.UIModel.Events.EditorSetAutoCompletOpenArgs();
                ev.IsAutoCompleteOpen = value;
                ev.UIType = this.ActiveUIType;

                this.fire_ModelEvent(ev);
            }
        }

        #endregion

        public Task<string[]> GetFullList()
        {
            return this._GetFullList();
        }

        /// <summary>
        /// The default supplies an empty candidate list, built on the thread pool. Override it to
        /// provide auto-complete entries.
        /// </summary>
        protected virtual async Task<string[]> _GetFullList()
        {
            return await Task.Run(() =>
            {
                string[] items = new string[]     { };

                return items;
            });
        }

        /// <summary>
        /// Auto-complete is blocked while the dropdown is open.
        /// </summary>
        public bool CanActivateAutoComplete()
        {
            return this.IsDropDownOpen == false;
        }

        public virtual void OnAutoCompleteAccepted(bool bFromEnterKey)
        { }

        bool IAutoCompleteProvider.UseTokenizedAutoComplete() => false;

        /// <summary>
        /// Prepares to synchronize SelectedIndex and Value since they are multi-directional binding together
        /// </summary>
        private enum EUPDATING_FIELD
        {
            NONE, 
            VALUE,
            SELECTED_INDEX
        }
        private EUPDATING_FIELD _UpdatingField = EUPDATING_FIELD.NONE;
        /// <summary>
        /// Does nothing if any update is already running, which stops Value -&gt; SelectedIndex
        /// -&gt; Value recursion. Exceptions from the action are swallowed, and the marker is
        /// always reset to NONE.
        /// </summary>
        void _ScoppedUpdating(EUPDATING_FIELD curField, Action action)
        {
            if ( EUPDATING_FIELD.NONE != _UpdatingField)
                return;

            try
            {
                _UpdatingField = curField;

                action();
            }
            catch
            {
            }
            finally
            {
                _UpdatingField = EUPDATING_FIELD.NONE;
            }
        }

        #region Value

        public const String ValuePropertyName = "Value";

        private string _Value;
        public string Value
        {
            get
            {
                return this._Value;
            }

            set
            {
                // This comparison is ordinal and case-sensitive, so a change of casing alone still
                // counts as a new value.
                if (!string.Equals(_Value, value))
                {
                    if (ValueUpdateLock.IsLocked() == true)
                        return;
                    // Notify and EditorValueChanged are raised before the index sync, so listeners
                    // see the new Value with the old SelectedIndex.
                    using(new ValueUpdateLock())
                    { 
                        _Value = value;
                        this._NotifyPropertyChanged(UIMSelector.ValuePropertyName);
                        this.root_Fire_NotifyEvent(EUIMNotifyCode.EditorValueChanged);

                        // The selection maps to the first item whose Text matches ignoring case,
                        // or -1 when none does. With items "Red" and "Green", Value "green"
                        // selects index 1 and keeps its own casing, because the write-back from
                        // SelectedIndex is skipped. Value "blue" gives -1.
                        this._ScoppedUpdating(UIMSelector.EUPDATING_FIELD.VALUE, () =>
                            {
                                int index = 0;
                                foreach (UIMItem item in base._Items)
                                {
                                    if (string.Equals(_Value, item.Text, StringComparison.OrdinalIgnoreCase) == true)
                                        break;

                                    index++;
                                }

                                if (index < this.Items.Count)
                                {
                                    this.SelectedIndex = index;
                                }
                                else
                                {
                                    this.SelectedIndex = -1;
                                }
                            });
                        }
                }
            }
        }


        #endregion

        public const String SelectedIndexPropertyName = "SelectedIndex";

        public const String FilteredSelectedIndexPropertyName = "FilteredSelectedIndex";

        public const String SelectedItemPropertyName = "SelectedItem";

        /// <summary>
        /// {"dropdownlist" | "columnview" | "tileview" | "listview" | "fileview"} defines how to view the selection.
        /// Only "dropdownlist" and "fileview" is editable.
        /// </summary>
        public const String ViewTypePropertyName = "ViewType";

        /// <summary>
        /// The behavior mode of this selector:
        /// ESelectorBehavior.SelectionChanged (default) means the selection behavior is defined by UIMSelector.OnChanged event
        /// ESelectorBehavior.SelectionButtonClicked means the selection behavior is defined by UIMSelectorItem.OnButtonClicked event
        /// </summary>
        public ESelectorBehavior BehaviorMode { get; set; } = ESelectorBehavior.SelectionChanged;

        /// <summary>
        /// Defines whether the selector is directional binding
        /// </summary>
        public EPresetMode PresetMode { get; set; }

        /// <summary>
        /// Defines whether it need to show the tooltips during the enumeration.
        /// If this item is being used to enumarate specific objects in the drawing, we might need to show specific property data 
        /// of each item. In this case, we need define a specific page to show these data and let the user interface host to handle.
        /// </summary>
        public bool ShowToolTipInDropdown { get; set; } = false;



        /// <summary>
        /// not available except in UIMSelector with UIMSelectorViewType.FileDropdownList view now
        /// </summary>
        public IFilePreviewImageFactory? PreviewImageFactory { get; set; }

        /// <summary>
        /// Defines whether to allow re-select the same item or not. There may be some use case that the selected item is just a indicator for which option is active. 
        /// </summary>
        public bool AllowReselection { get; set; } = false;

        /// <summary>
        /// -1 means nothing is selected.
        /// </summary>
        private int _SelectedIndex = -1;
        public int SelectedIndex
        {
            get
            {
                return _SelectedIndex;
            }
            set
            {

                // With AllowReselection, assigning the current index raises the notifications and
                // the selection message again. After SelectedIndexSet, the selected item's Text is
                // copied into the field directly, so no Value notice is raised. When nothing ends
                // up selected, Value keeps its previous text.
                if (this.AllowReselection == true || _SelectedIndex != value)
                {
                    this.SelectedIndexSet(value);

                    this._ScoppedUpdating(UIMSelector.EUPDATING_FIELD.SELECTED_INDEX, () =>
                    {
                        UIMItem? item = this.SelectedItem;
                        if (null != item)
                            _Value = item.Text;
                        });
                    }
            }
        }
        /// <summary>
        /// This is the position in the filtered default view. It is -1 when nothing is selected or
        /// the selected item is filtered out. For example, with items [A, hidden separator, B],
        /// selecting B gives SelectedIndex 2 and FilteredSelectedIndex 1. The setter expects a
        /// position within that view.
        /// </summary>
        public int FilteredSelectedIndex
        {
            get
            {
                CollectionView? view = CollectionViewSource.GetDefaultView(this.Items) as CollectionView;

                if ((view != null))
                {

                    return view.IndexOf(this.SelectedItem);
                }

                return -1;
            }
            set
            {
                CollectionView? view = CollectionViewSource.GetDefaultView(this.Items) as CollectionView;

                if ((view != null))
                {
                    this.SelectedItem = view.GetItemAt(value) as UIMItem;
                }
            }
        }

        /// <summary>
        /// Values at or above Items.Count are ignored, and any negative value clears the selection.
        /// The old item is read before the field changes, so both old and new items raise their
        /// IsSelected change. This bypasses AllowReselection and the Value sync.
        /// </summary>
        internal void SelectedIndexSet(int value)
        {
            if (value < this.Items.Count)
            {
                UIMSelectorItem? oldItem = this.SelectedItem as UIMSelectorItem;

                _SelectedIndex = value;

                if (oldItem != null)
                    oldItem.fire_IsSelectedChanged();

                if (value >= 0)
                {
                    UIMSelectorItem? newItem = this.Items[value] as UIMSelectorItem;
                    if (newItem != null)
                        newItem.fire_IsSelectedChanged();
                }

                this._NotifyPropertyChanged(UIMSelector.SelectedIndexPropertyName);
                this._NotifyPropertyChanged(UIMSelector.FilteredSelectedIndexPropertyName);
                this._NotifyPropertyChanged(UIMSelector.SelectedItemPropertyName);
            }
        }

        /// <summary>
        /// An item not in Items, or null, clears the selection. Clicks are registered on the item
        /// (when not null) and on the selector even when the selection does not change.
        /// </summary>
        public UIMItem? SelectedItem
        {
            get
            {
                if (_SelectedIndex < 0 || _SelectedIndex >= Items.Count)
                    return null;
                return Items[_SelectedIndex];
            }
            set
            {
                SelectedIndex = Items.IndexOf(value);
                if (value != null)
                    value.RegisterClick();

                RegisterClick();
            }
        }
#region ViewType

        private UIMSelectorViewType _ViewType = UIMSelectorViewType.DropdownList;

        public UIMSelectorViewType ViewType
        {
            get
            {
                return _ViewType;
            }
            set
            {
                if (this._ViewType != value)
                {
                    // While editable, any view but DropdownList is rejected silently. The view
                    // filter is not refreshed here.
                    if (_IsEditable && value != UIMSelectorViewType.DropdownList)
                        return;

                    this._ViewType = value;
                    this._NotifyPropertyChanged(UIMSelector.ViewTypePropertyName);
                }
            }
        }

        #endregion

        #region ShowAsLabelWhenDisable

        public const String ShowAsLabelWhenDisablePropertyName = "ShowAsLabelWhenDisable";

        private bool _ShowAsLabelWhenDisable = false;

        public bool ShowAsLabelWhenDisable
        {
            get
            {
                return this._ShowAsLabelWhenDisable;
            }
            set
            {
                if (this._ShowAsLabelWhenDisable != value)
                {
                    this._ShowAsLabelWhenDisable = value;
                    this._NotifyPropertyChanged(UIMSelector.ShowAsLabelWhenDisablePropertyName);
                }
            }
        }

        #endregion

        #region CanSwitchViewType

        private bool _CanSwitchViewType = false;

        /// <summary>
        /// Defines whether it allow to switch ViewType to "columnview" | "tileview" | "listview" | "fileview"} .
        /// 
        /// Samples:
        /// 
        /// To creat a selector with "Brush-View-Type". 
        /// <uim:UIMSelector Id="MD_TBID_BRUSH_VIEWTYPE" DefaultStrategy="SetSelector_ViewType" CanSwitchViewType="true"  Text="Select Brush ViewType" 
        ///                    HelpTopic="TBID_BRUSH_VIEWTYPE"
        ///                    ToolTip="Select brush preview icon viewtype">
        /// 
        /// </summary>
        public bool CanSwitchViewType
        {
            get
            {
                return this._CanSwitchViewType;
            }
            set
            {
                if (this._CanSwitchViewType != value )
                {
                    // Switching cannot be enabled while editable. Disabling is always allowed.
                    if (_IsEditable && value == true)
                        return;

                    this._CanSwitchViewType = value;
                }
            }
        }
#endregion

        public bool InterestedInMouseHover { get; set; } = false;

        private bool _IsMouseHovered = false;

        public bool IsMouseHovered 
        {
            get
            {
                return _IsMouseHovered;
            }
            internal set
            {
                if (_IsMouseHovered != value)
                {
                    _IsMouseHovered = value;

                    if (this.InterestedInMouseHover == true)
                        this.root_Fire_NotifyEvent(EUIMNotifyCode.MouseEnter); 
                }
            }
        }

        private bool _bRememberStates = true;

        /// <summary>
        /// Only ViewType is persisted, so states are remembered only when the view can be switched.
        /// </summary>
        public override bool RememberStates
        {
            get
            {
                return _bRememberStates && CanSwitchViewType;
            }

            set
            {
                _bRememberStates = value;
            }
        }

        /// <summary>
        /// Defines whether separators are shown in the dropdown list view.
        /// </summary>
        public bool ShowSeparatorInDropDown { get; set; } = false;


        /// <summary>
        /// Stored as the enum name, which SetUIStates parses back.
        /// </summary>
        public override void GetUIStates(Autodesk.UIModel.Preset.IPersistDepot depot)
        {
            depot.SetProperty(UIMSelector.ViewTypePropertyName, this.ViewType.ToString());
        }

        public override void SetUIStates(Autodesk.UIModel.Preset.IPersistDepot depot)
        {
            String sznValue = depot.GetProperty(UIMSelector.ViewTypePropertyName);
            // Enum.Parse throws on a null or unknown name, and the catch then leaves ViewType
            // unchanged. Refresh is needed because the filter depends on ViewType.
            try
            {
                this.ViewType = (UIMSelectorViewType)Enum.Parse(typeof(UIMSelectorViewType), sznValue);

                CollectionView stContainer = this.GetCollectionView();
                if (null != stContainer)
                {
                    stContainer.Refresh();
                }
            }
            catch
            { 
            
            }
        }
        #region PresetDefinition

        /// <summary>
        /// FollowBehaviorMode picks an index preset for SelectionChanged and an Id preset for
        /// ButtonClicked. Any unmatched mode yields null.
        /// </summary>
        public override Autodesk.UIModel.Preset.PresetDefinition CreatePresetDefinition()
        {
            switch (this.PresetMode)
            {
                case EPresetMode.FollowBehaviorMode:
                    {
                        switch (this.BehaviorMode)
                        {
                            case ESelectorBehavior.SelectionChanged:
                                return new Autodesk.UIModel.Preset.SelectorPreset_Index();
                            case ESelectorBehavior.ButtonClicked:
                                return new Autodesk.UIModel.Preset.SelectorPreset_Id();
                        }
                    }
                    break;
                case EPresetMode.Index:
                    return new Autodesk.UIModel.Preset.SelectorPreset_Index();
                case EPresetMode.Id:
                    return new Autodesk.UIModel.Preset.SelectorPreset_Id();
            }

            return null;
        }
        #endregion

        #region Constructors

        public override UIMItem CopyConstructor()
        {
            return new UIMSelector();
        }

        /// <summary>
        /// Only the listed settings are copied here. ViewType is assigned before CanSwitchViewType.
        /// </summary>
        public override void CopyValues(ref UIMItem newItem)
        {
            base.CopyValues(ref newItem);
            UIMSelector? newSelector = newItem as UIMSelector;

            if (newSelector != null)
            {
                newSelector.BehaviorMode = this.BehaviorMode;
                newSelector.ShowToolTipInDropdown = this.ShowToolTipInDropdown;
                newSelector.ViewType = this.ViewType;
                newSelector.CanSwitchViewType = this.CanSwitchViewType;
                newSelector.InterestedInMouseHover = this.InterestedInMouseHover;
                newSelector.ShowSeparatorInDropDown = this.ShowSeparatorInDropDown;
            }

        }

        #endregion

        /// <summary>
        /// Only SelectionChanged is passed on to the container.
        /// </summary>
        public override bool NeedNotifyContainer(EUIMNotifyCode code)
        {
            if (code == EUIMNotifyCode.SelectionChanged)
                return true;

            return false;
        }

        /// <summary>
        /// Also very limited, by default, only value change and index change will work
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        public override int CompareTo(UIMItem other)
        {
            // Orders selectors by SelectedIndex. Any other item type, or null, throws
            // InvalidOperationException.
            UIMSelector? other_selector = other as UIMSelector;
            if (other_selector != null)
            {
                return this.SelectedIndex.CompareTo(other_selector.SelectedIndex);
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Very limited.
        /// Exposed to user as means to const values of item only. E.x. Which item row to be sorted on.
        /// </summary>
        /// <returns></returns>
        public override object? GetResortKey()
        {
            return UIMSelector.SelectedIndexPropertyName;
        }

        private UIMSelectorItem? _defaultItem = null;
        public UIMSelectorItem? DefaultItem
        {
            get
            {
                return _defaultItem;
            }
            // The default item is not part of Items, but it is parented to this selector, visited
            // by ForEach and disposed with it. Replacing it leaves the old item's Parent
            // unchanged.
            set
            {
                if (_defaultItem != value)
                {
                    _defaultItem = value;
                    if (_defaultItem != null)
                        _defaultItem.Parent = this;
                    _NotifyPropertyChanged(UIMSelector.DefaultItemPropertyName);
                }
            }
        }

        public override void ForEach(Action<UIMItem>? action)
        {
            base.ForEach(action);

            _defaultItem?.ForEach(action);
        }

        /// <summary>
        /// The default item is disposed only on an explicit dispose that has not already run. The
        /// base is always called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // dispose managed state (managed objects).
                    _defaultItem?.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        public UIMSelectorOrderBehavior SelectorOrderBehavior { get; set; }

        public const String DefaultItemPropertyName = "DefaultItem";

        internal void ItemVisibilityChanged(UIMSelectorItem changedItem)
        {
            // Hiding the selected item clears the selection. Showing it again does not restore the
            // selection.
            if (changedItem.Visibility != System.Windows.Visibility.Visible &&
                Items.IndexOf(changedItem) == _SelectedIndex)
            {
                SelectedIndex = -1;
            }
            CollectionView? stContainer = this.GetCollectionView();
            if (null != stContainer)
            {
                stContainer.Refresh();
            }
        }

        protected override SearchableContent BuildSearchContent()
        {
            // Non-dropdown views build search content through this selector's own provider.
            // Dropdown views use the base behavior.
            if (this.ViewType != UIMSelectorViewType.DropdownList && this.ViewType != UIMSelectorViewType.FileDropdownList)
                return this.ProvideSearchContent();
            else
                return base.BuildSearchContent();
        }
    }
}
