using Autodesk.UIModel.Events;
using Autodesk.UIModel.Preset;
using Autodesk.UIModel.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Represent a UIM Corresponding object to uim definition file element [item]
    /// </summary>
    [Class(Name = "UIMItem")]
    public class UIMItem : INotifyPropertyChanged, IDisposable, ISupportPreset, ICloneable, IComparable<UIMItem>, ISearchContentProvider
    {
        #region Highlight new
#pragma warning disable IDE1006
        /// <summary>
        /// The same string names the attached property in ItemProperties, so bindings on either
        /// side use one name.
        /// </summary>
        public const string HighlightPropertyName = "HighlightNew";
#pragma warning restore IDE1006
        /// <summary>
        /// New items start un-highlighted. A container only turns this on when
        /// CalculateHighlightNew is set and a visible child is highlighted.
        /// </summary>
        private Visibility _HighlightNew = Visibility.Collapsed;

        #endregion

        #region ImageUri
#pragma warning disable IDE1006
        public const string ImageUriPropertyName = "ImageUri";
#pragma warning restore IDE1006
        
        private Uri _ImageUri;

        #endregion

        #region ToolTip
#pragma warning disable IDE1006
        public const string CanToolTipFallBackToTextPropertyName = "CanToolTipFallBackToText";
#pragma warning restore IDE1006

        private bool _CanToolTipFallBackToText;
#pragma warning disable IDE1006
        public const string ToolTipPropertyName = "ToolTip";
#pragma warning restore IDE1006
        
        private object _ToolTip;
#pragma warning disable IDE1006
        public const string DisabledToolTipPropertyName = "DisabledToolTip";
#pragma warning restore IDE1006
        private object _DisabledToolTip;

        #endregion

        #region Error States
#pragma warning disable IDE1006
        public const string ErrorStatePropertyName = "ErrorState";
#pragma warning restore IDE1006
        public enum UIMErrorState { Normal, Warning, Error };
        private UIMErrorState _state = UIMErrorState.Normal;
#pragma warning disable IDE1006
        public const string ErrorToolTipPropertyName = "ErrorToolTip";
#pragma warning restore IDE1006
        private object _ErrorToolTip;
        #endregion

        #region Text
#pragma warning disable IDE1006
        public const string TextPropertyName = "Text";
        public const string IsTextVisiblePropertyName = "IsTextVisible";
#pragma warning restore IDE1006
        private string _Text;
        private bool _IsTextVisible = true;

        #endregion

        #region IsEnabled
#pragma warning disable IDE1006
        public const string IsEnabledPropertyName = "IsEnabled";
#pragma warning restore IDE1006
        /// <summary>
        /// Plain items count as calculated-visible from the start. UIMComplexItem clears this in
        /// its constructor and derives it from its children.
        /// </summary>
        protected bool _CalculatedVisibility = true;

        #endregion

        #region Visibility
#pragma warning disable IDE1006
        public const string VisibilityPropertyName = "Visibility";
#pragma warning restore IDE1006
        /// <summary>
        /// This holds the value the client set. The Visibility getter also applies the calculated
        /// visibility, so reading Visibility can differ from this field.
        /// </summary>
        private Visibility _ClientVisibility = Visibility.Visible;
        #endregion

        #region Cursor
#pragma warning disable IDE1006
        public const string CursorPropertyName = "Cursor";
#pragma warning restore IDE1006
        private object _Cursor;
        #endregion
        #region events
        internal EventHandler<NotifyEventFiredEventArgs> NotifyEventFired;
        internal EventHandler<ModelEventArgs> ModelEvent;
        #endregion

        #region attached Properties
        private Dictionary<string, object> _AttachedProperties;
        #endregion

        #region Operating state
        public const string IsOperatingOnPropertyName = "IsOperatingOn";
        private bool _IsOperatingOn;
        #endregion

        protected bool disposed;

        /// <summary>
        /// The UI type currently hosting this item
        /// </summary>
        internal EUIType ActiveUIType { get; set; } = EUIType.PropertyPanel;

        # region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public UIMItem()
        {
            // These are default values. Create Modes will try to use these for Visibility, IsEnabled, and IsTextVisible
            // unless they are specifically defined.
            // Hopefully, this will eliminate the need to explicitly set the following.
            Visibility = Visibility.Visible;
            // These run through the property setters. They only raise notifications if a value
            // differs from the field default.
            IsEnabled = true;
            IsTextVisible = true;

            // Subclass constructors run after this one and overwrite Template with their own.
            Template = UITemplate.ItemGeneral;
            // The command is created once per instance. Subclasses change the behaviour by
            // overriding _MenuItemSelectedCmd, not by replacing the command.
            MenuItemSelectedCmd = new UIMRelayCommand(_MenuItemSelectedCmd);
        }
        #endregion

        #region public|protected members
        /// <summary>
        /// The identification of this item
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The prefix to generate AutomationIds when it's need to
        /// </summary>
        public string AutomationIdPrefix { get; set; }

        public bool ShownOnHUD { get; set; }

        public Visibility HighlightNew
        {
            get
            {
                return _HighlightNew;
            }
            set
            {
                if (_HighlightNew != value)
                {
                    _HighlightNew = value;
                    // The parent is told after our own notification, so its rollup reads the new
                    // value.
                    _NotifyPropertyChanged(HighlightPropertyName);

                    if (Parent != null)
                    {
                        Parent._UpdateCalculatedHighlightNew();
                    }
                }
            }
        }

        /// <summary>
        /// The key used for highlight tracking defaults to Id. Subclasses may report a different
        /// key.
        /// </summary>
        public virtual string ADPHighlightNewId
        {
            get
            {
                return Id;
            }
        }

        /// <summary>
        /// Called from the host UI to indicate a user has clicked on the UIMItem
        /// </summary>
        public void RegisterClick(bool bNotifyRoot = false)
        {
            // Nothing happens, not even clearing the highlight, unless highlight registration is
            // active.
            if (!PanelHighlightStates.Instance.Registering)
            {
                return;
            }

            if (HighlightNew == Visibility.Visible)
            {
                ADPUtil.PP_HighlightNew_ItemClicked(CmdPanel.FindByItem(this), ADPHighlightNewId);
            }

            if (PanelHighlightStates.Instance.AutoHide && PanelHighlightStates.Instance.IsHighlightPPanel)
            {
                // If GetRoot returns null, the panel is looked up through CmdPanel instead.
                UIMCmdPanel cmdPanelItem = this.GetRoot();
                if (cmdPanelItem == null)
                {
                    cmdPanelItem = CmdPanel.FindByItem(this).CmdPanelData;
                }

                if (cmdPanelItem != null && cmdPanelItem.UI != null)
                {
                    // The highlight is cleared whether or not the registration changed anything.
                    // The root is notified only when it did change and the caller asked for it.
                    bool changed = PanelHighlightStates.Instance.RegisterClick(cmdPanelItem.DialogName, Id, true);

                    HighlightNew = Visibility.Collapsed;

                    if (changed && bNotifyRoot)
                    {
                        root_Fire_NotifyEvent(EUIMNotifyCode.UpdatePanelHighlight, null);
                    }
                }
            }
        }

        /// <summary>
        /// Class is used as predefined alias in uimdef file. Normally, it's a string to describe the item. 
        /// </summary>
        public string Class
        {
            get
            {
                // The lookup passes inherit = false, so it only sees the runtime type's own
                // ClassAttribute. For example, UIMHeaderGroup declares none, so Class returns "".
                var arry = this.GetType().GetCustomAttributes(typeof(ClassAttribute), false);
                if (arry.Length == 0)
                    return "";
                var c = arry[0] as ClassAttribute;
                if (c == null)
                    return "";
                return c.Name;
            }
        }

        /// <summary>
        /// Uri of the icon. try to avoid use this property directly, use it when UI is interested in image.
        /// </summary>
        public virtual Uri ImageUri
        {
            get { return _ImageUri; }
            set
            {
                if (_ImageUri != value)
                {
                    _ImageUri = value;
                    _NotifyPropertyChanged(ImageUriPropertyName);
                }
            }
        }

        /// <summary>
        /// when ToolTip is null, can use Text as its ToolTip
        /// </summary>
        public bool CanToolTipFallBackToText
        {
            get { return _CanToolTipFallBackToText; }
            set
            {
                if (_CanToolTipFallBackToText != value)
                {
                    _CanToolTipFallBackToText = value;
                    _NotifyPropertyChanged(CanToolTipFallBackToTextPropertyName);

                    // Turning the fallback on can change what ToolTip returns, so bound UI is told
                    // to re-read it.
                    if (_CanToolTipFallBackToText)
                    {
                        _NotifyPropertyChanged(ToolTipPropertyName);
                    }
                }
            }
        }

        /// <summary>
        /// Hint of item for end user. try to avoid use this property directly, use it when UI is interested in item's tooltip behavior.
        /// </summary>
        public virtual object ToolTip
        {
            get
            {
                // Text is used only when no tooltip was set and the fallback is enabled. A tooltip
                // that was set always wins.
                if (_ToolTip == null && _CanToolTipFallBackToText)
                    return _Text;
                return _ToolTip;
            }
            set
            {
                // These operands are typed object, so this is a reference comparison. An equal
                // string held in a different instance still raises a notification.
                if (_ToolTip != value)
                {
                    _ToolTip = value;
                    _NotifyPropertyChanged(ToolTipPropertyName);
                }
            }
        }

        public virtual object DisabledToolTip
        {
            get
            {
                return _DisabledToolTip;
            }
            set
            {
                if (_DisabledToolTip != value)
                {
                    _DisabledToolTip = value;
                    _NotifyPropertyChanged(DisabledToolTipPropertyName);
                }
            }
        }

        /// <summary>
        /// Item's Error State.
        /// </summary>
        public UIMErrorState ErrorState
        {
            get
            {
                return _state;
            }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    // The item raises its own notification first. Then the parent recomputes its
                    // rolled-up state.
                    _ErrorStateChanged();
                    if (Parent != null)
                    {
                        Parent._UpdateErroState();
                    }
                }
            }
        }
        /// <summary>
        /// When the item's ErrorState changed
        /// </summary>
        protected virtual void _ErrorStateChanged()
        {
            _NotifyPropertyChanged(ErrorStatePropertyName);
        }
        /// <summary>
        /// Return the effective ErrorState.
        /// </summary>
        public virtual UIMErrorState GetErrorState()
        {
            return ErrorState;
        }

        /// <summary>
        /// Additional information about the item's error state.
        /// It is normally a string, but it can be a UI control element as well.
        /// </summary>
        public virtual object ErrorToolTip
        {
            get
            {
                return _ErrorToolTip;
            }
            set
            {
                if (_ErrorToolTip != value)
                {
                    _ErrorToolTip = value;
                    _NotifyPropertyChanged(ErrorToolTipPropertyName);
                }
            }
        }

        /// <summary>
        /// item's text. try to avoid use this property directly, use it when UI is interested in item's Text behavior.
        /// </summary>
        public string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                // String.Equals is ordinal and null-safe, so null to "" counts as a change.
                if (!String.Equals(_Text, value))
                {
                    _Text = value;
                    _NotifyPropertyChanged(TextPropertyName);

                    // With the fallback on, ToolTip may be reflecting Text, so it is re-announced
                    // too.
                    if (_CanToolTipFallBackToText)
                    {
                        _NotifyPropertyChanged(ToolTipPropertyName);
                    }
                }
            }
        }
        /// <summary>
        /// Text's visibility, whether show it's text, try to avoid use this property directly, use it when UI is interested in item's visibility behavior.
        /// </summary>
        public bool IsTextVisible
        {
            get
            {
                return _IsTextVisible;
            }
            set
            {
                if (_IsTextVisible != value)
                {
                    _IsTextVisible = value;
                    _NotifyPropertyChanged(IsTextVisiblePropertyName);
                }
            }
        }


        private bool _IsEnabled = true;
        /// <summary>
        /// Item's enablity, please use this property when setting item's state to disable. try to avoid use this property directly, use it when UI is interested in item's visibility behavior.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                    _IsEnabledChanged();
                }
            }
        }

        public bool IsEnableChangeNotifiable { get; set; }

        protected virtual void _IsEnabledChanged()
        {
            _NotifyPropertyChanged(IsEnabledPropertyName);

            // ItemStateChanged reaches the command target only for items that opt in.
            if (IsEnableChangeNotifiable)
            {
                root_Fire_NotifyEvent(EUIMNotifyCode.ItemStateChanged);
            }
        }

        /// <summary>
        /// Item's visibility, please use this property when setting item's state to disable. try to avoid use this property directly, use it when UI is interested in item's visibility behavior
        /// </summary>
        public Visibility Visibility
        {
            get
            {
                // The calculated visibility overrides the client value. For example, client
                // Visible with calculated false reads as Collapsed.
                if (!IsCalculatedVisibile)
                {
                    return Visibility.Collapsed;
                }
                return _ClientVisibility;
            }
            set
            {
                if (_ClientVisibility != value)
                {
                    // The effective value is captured before the change. Notifications fire only
                    // if it actually changes, so Hidden to Collapsed on a calculated-hidden item
                    // stays silent.
                    var cvx = Visibility;

                    _ClientVisibility = value;

                    if (cvx != Visibility)
                    {
                        _NotifyPropertyChanged(VisibilityPropertyName);

                        if (Parent != null)
                        {
                            // The parent's own visibility depends on whether any child is visible,
                            // so it must be recomputed.
                            Parent._UpdateCalculatedVisibility();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cursor for this item when hover, try to avoid use this property directly, use it when UI is interested in cursor behavior.
        /// </summary>
        public virtual object Cursor
        {
            get
            {
                return _Cursor;
            }
            set
            {
                if (_Cursor != value)
                {
                    _Cursor = value;
                    _NotifyPropertyChanged(CursorPropertyName);
                }
            }
        }

        protected bool IsCalculatedVisibile
        {
            get
            {
                return _CalculatedVisibility;
            }
            set
            {
                if (_CalculatedVisibility != value)
                {
                    // Same rule as the Visibility setter: only a change in the effective value is
                    // announced and passed up.
                    var cvx = Visibility;

                    _CalculatedVisibility = value;

                    if (cvx != Visibility)
                    {
                        _NotifyPropertyChanged(VisibilityPropertyName);
                        if (Parent != null)
                        {
                            Parent._UpdateCalculatedVisibility();
                        }
                    }
                }
            }
        }

        // Does this item currently have focus
        internal bool HasFocus(EUIType type = EUIType.PropertyPanel)
        {
            // The answer comes from whichever UI subscriber fills in the args. With no subscriber,
            // the args' default is returned.
            HasFocusEventArgs data = new HasFocusEventArgs(type);
            fire_ModelEvent(data);
            return data.HasFocus;
        }

        /// <summary>
        /// Set focus to the associated UI item
        /// </summary>
        internal void SetFocus(EUIType type = EUIType.PropertyPanel)
        {
            // GotFocus notifications caused by this focus change are blocked until the event
            // returns.
            using (new UIMRecursiveMessageBlocker(this, this.GetRoot(), EUIMNotifyCode.GotFocus))
            {
                fire_ModelEvent(new ModelEventArgs(EModelEventType.SetFocus, type));
            }
        }

        /// <summary>
        /// Fire a model event to the associated UI objects
        /// </summary>
        /// <param name="args">The model event's args</param>
        internal void fire_ModelEvent(ModelEventArgs args)
        {
            ModelEvent?.Invoke(this, args);
        }

        /// <summary>
        /// Get command target. use this function only if you know what yourself you are doing. otherwise, please call GetRoot().GetCmdTarget() directly!
        /// </summary>
        /// <returns>Command Target</returns>
        public UIMCmdTarget GetCmdTarget()
        {
            return _GetCmdTargetOverride();
        }

        /// <summary>
        /// The request walks up the parent chain until some override supplies a target. It returns
        /// null at the top if none does.
        /// </summary>
        protected virtual UIMCmdTarget _GetCmdTargetOverride()
        {
            return Parent?._GetCmdTargetOverride();
        }

        internal void root_Fire_NotifyEvent(EUIMNotifyCode notifyCode, UIMItem cmdItem = null, UIMNotifyEventOutputBase output = null)
        {
            UIMCmdTarget cmdTarget = GetCmdTarget();
            // Without a command target nothing is sent, and NotifyEventFired is not raised either.
            if (cmdTarget != null)
            {
                cmdTarget.fire_NotifyEvent(notifyCode, this, cmdItem, output);
                NotifyEventFired?.Invoke(this, new NotifyEventFiredEventArgs(notifyCode));
            }
        }

        internal class NotifyEventFiredEventArgs : EventArgs
        {
            public EUIMNotifyCode NotifyCode;

            public NotifyEventFiredEventArgs( EUIMNotifyCode notifyCode)
            {
                NotifyCode = notifyCode;
            }
        }

        /// <summary>
        /// Tell the owner how to create UI. Please see UITemplate for defails.
        /// </summary>
        public UITemplate Template { get; set; }

        /// <summary>
        /// parent widget. Please use these two functions to get sibling
        ///  IUIMComplexItem.GetPrevSibling
        ///  IUIMComplexItem.GetNextSibling
        /// </summary>
        public UIMComplexItem Parent { get; internal set; }

        /// <summary>
        /// Whether this item is a clone from its static container.
        /// </summary>
        public bool IsDynamic { get; internal set; }

        /// <summary>
        /// Find parent who is not a clone from its static container.
        /// </summary>
        /// <returns>Null if cannot find such parent; Otherwise, return the first non-cloned parent.</returns>
        public UIMComplexItem FindStaticParent()
        {
            UIMComplexItem parent = Parent;
            while (parent != null && parent.IsDynamic)
            {
                parent = parent.Parent;
            }
            return parent;
        }
       
        /// <summary>
        /// update item's visibility and enablity and any other UI related behavior in UI model and host's UI
        /// </summary>
        public virtual void UpdateUI()
        {
            // This is a no-op for items that are not attached under a root panel.
            UIMCmdPanel panel = this.GetRoot();
            panel?.fire_NotifyEvent(EUIMNotifyCode.ItemUpdateUI, this);
        }
        /// <summary>
        /// Setup UI per the UI meta.
        /// </summary>
        /// <param name="meta">The UI meta</param>
        public virtual void SetupUI(UIMItemMeta meta)
        {
            // Only values that the meta supplies are applied; an empty Text is ignored.
            // ComplexToolTip takes priority over ToolTip.
            if (!string.IsNullOrEmpty(meta.Text))
                Text = meta.Text;
            if (meta.Image != null)
                ImageUri = meta.Image;

            if (meta.ComplexToolTip != null)
                ToolTip = meta.ComplexToolTip;
            else if (meta.ToolTip != null)
                ToolTip = meta.ToolTip;

            if (meta.DisabledToolTip != null)
                DisabledToolTip = meta.DisabledToolTip;

            if (meta.ErrorToolTip != null)
                ErrorToolTip = meta.ErrorToolTip;

            if (meta.Cursor != null)
                Cursor = meta.Cursor;

            if (meta.ContextMenu != null)
                ContextMenu = meta.ContextMenu;
        }

        public virtual void PostCreated()
        {
        }

        /// <summary>
        /// Popup editor
        /// </summary>
        internal virtual void PopupEditor()
        {

        }

        /// <summary>
        /// Find matching item
        /// </summary>
        /// <param name="predicate">Predicate to be examined</param>
        /// <returns>The first matched item; null if not found.</returns>
        public virtual UIMItem FindItem(Func<UIMItem, bool> predicate)
        {
            // The base implementation tests only this item. Containers extend the search to their
            // children.
            if (!predicate(this))
                return null;
            return this;
        }

        /// <summary>
        /// Invoke the action over the items
        /// </summary>
        /// <param name="action">The action</param>
        public virtual void ForEach(Action<UIMItem> action)
        {
            // This item is visited first, then the items of its context menu.
            action(this);

            if (ContextMenu != null)
            {
                ContextMenu.ForEach(action);
            }
        }

        /// <summary>
        /// UIM has many internal widgets. If you want to add more widgets, you can use the attached properties.
        /// </summary>
        /// <param name="propName">property name</param>
        /// <returns>Attached property</returns>
        public object GetValue(string propName)
        {
            // The dictionary is created lazily on the first SetValue. A missing key and a stored
            // null both return null.
            if (_AttachedProperties == null)
                return null;

            object o = null;
            _AttachedProperties.TryGetValue(propName, out o);
            return o;
        }

        /// <summary>
        /// UIM has many internal widgets. If you want to add more widgets, you can use the attached properties.
        /// </summary>
        /// <param name="propName">Property name</param>
        /// <param name="obj">Property value</param>
        public void SetValue(string propName, object obj)
        {
            if (_AttachedProperties == null)
            {
                _AttachedProperties = new Dictionary<string, object>();
            }
            // Setting an existing name replaces its value.
            _AttachedProperties[propName] = obj;
        }

        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notify the property changes and mark the preset dirty when a preset-relevant property changed.
        /// </summary>
        /// <param name="props">Array of the changed properties</param>
        protected void _NotifyPropertyChanged(params string[] props)
        {
            // Every property is raised. The preset definition is checked only until one property
            // matches Visibility or the definition's property. The dirty check then runs once
            // after all notifications.
            bool c = false;
            foreach (string prop in props)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));

                if (!c)
                {
                    var def = Preset.UIMPreset.GetDefinition(this);
                    if (def != null)
                    {
                        c = (VisibilityPropertyName == prop || def.PropertyName == prop) ? true : false;
                    }
                }
            }

            if (c)
            {
                MakePresetDirty();
            }
        }

        /// <summary>
        /// Set the presets to dirty.
        /// </summary>
        protected void MakePresetDirty()
        {
            // Presets are compared only when this item and all its ancestors are visible.
            if (IsAvailableInUI() && IsNeedDirtyPresetCore())
            {
                var root = this.GetRoot();
                if (root != null)
                {
                    // Panels with no registered preset set are left untouched.
                    AdCmdPresetSet pset = AdPresetsManager.Instance.Presets.Find(root.PresetFileName);
                    if (pset == null)
                        return;
                    AdCmdPreset preset = pset[pset.SelectedPresetIndex];
                    if (preset != null)
                    {
                        // Matching the controls clears the dirty mark; a mismatch sets it.
                        if (preset.CompareToControl())
                            root.DirtyPreset(false);
                        else
                            root.DirtyPreset(true);
                    }
                }
            }
        }

        /// <summary>
        /// Whether dirty preset is allowable for the current element.
        /// Overwrite return False while inheriting this method to block preset setting in some cases.
        /// </summary>
        /// <returns>Boolean value indicating setting again.</returns>
        protected virtual bool IsNeedDirtyPresetCore()
        {
            return true;
        }
        #endregion

        #region operatingOn

        public bool IsOperatingOn
        {
            get { return _IsOperatingOn; }
            set
            {
                if (_IsOperatingOn != value)
                {
                    _IsOperatingOn = value;
                    _NotifyPropertyChanged(IsOperatingOnPropertyName);
                }
            }
        }
        #endregion
        #region private members
        /// <summary>
        /// Whether this item is effectively visible in UI
        /// </summary>
        public bool IsAvailableInUI()
        {
            return IsAvailableInUICore();
        }
        protected virtual bool IsAvailableInUICore()
        {
            // This walks up through each ancestor's effective Visibility. Hidden counts as not
            // available, the same as Collapsed.
            for (UIMItem item = this; item != null; item = item.Parent)
            {
                if (item.Visibility != Visibility.Visible)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Determine whether the ui states of this item is need to be remembered. This property only works for UIMExpander now, plz pay attention
        /// </summary>
        public virtual bool RememberStates { get; set; }

        public virtual void GetUIStates(IPersistDepot depot)
        {
        }

        public virtual void SetUIStates(IPersistDepot depot)
        {
        }
        #endregion

        #region NotifyEvent
        internal virtual bool AllowRecursiveMessage(EUIMNotifyCode code)
        {
            return false;
        }
        #endregion

        #region ISupportPreset interface
        /// <summary>
        /// default implementation
        /// </summary>
        public virtual PresetDefinition CreatePresetDefinition()
        {
            return null;
        }

        /// <summary>
        /// Whether put item's state into preset 
        /// </summary>
        public bool InPreset { get; set; }
        #endregion
        #region other interfaces
        public bool UIStateCacheable { get; set; }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Destructor
        /// </summary>
        ~UIMItem()
           {
               Dispose(false);
           }
 
           /// <summary>
           /// Implementation of IDisposable
           /// </summary>
           public void Dispose()
           {
               Dispose(true);
               GC.SuppressFinalize(this);
           }
 
           /// <summary>
           /// dispose objects
           /// </summary>
           /// <param name="disposing">Within .Dispose()</param>
           protected virtual void Dispose(bool disposing)
           {
               // The flag makes repeated Dispose calls, and a later finalizer run, do nothing.
               if (!this.disposed)
               {
                   if (disposing)
                   {
                       // Managed objects are released only on an explicit Dispose. The finalizer
                       // path skips them.
                       if (_menuItems != null)
                           _menuItems.Dispose();
                       DisposeManagedResources();
                   }
 
                   DisposeUnmanagedResources();
                   disposed = true;
               }
           }
           /// <summary>
           /// When overridden in a derived class, releases the managed resources used by the
           /// <see cref="UIMItem"/>.
           /// </summary>
           protected virtual void DisposeManagedResources()
           {
               _ReleaseAllEventHandlers();
           }
 
           /// <summary>
           /// When overridden in a derived class, releases the unmanaged resources used by
           /// the <see cref="UIMItem"/>.
           /// </summary>
           protected virtual void DisposeUnmanagedResources()
           {
           }
 
           /// <summary>
           /// Release event subscriber from event publisher
           /// </summary>
           private void _ReleaseAllEventHandlers()
           {
               if (ModelEvent != null)
               {
                   // GetInvocationList returns a snapshot array, so removing handlers inside the
                   // loop does not disturb iteration.
                   foreach (Delegate d in ModelEvent.GetInvocationList())
                   {
                       try
                       {
                           ModelEvent -= (EventHandler<ModelEventArgs>)d;
                       }
                       catch
                       { }  // Some subscribers don't allow this
                   }
               }
           }
        #endregion

        public bool IsActivatableInContainer { get; set; }

        public virtual void SetIsActive(bool bActive)
        {

        }

        #region ICloneable members
        /// <summary>
        /// Clone an instance. Please implement CopyConstructor and CopyValues in subclass to support clone
        /// </summary>
        public object Clone()
         {
             // Each subclass must override both methods. If a subclass keeps the base
             // CopyConstructor, its clone is of the base type.
             var newItem = CopyConstructor();
             CopyValues(ref newItem);
             newItem.IsDynamic = true;
             return newItem;
         }
 
         /// <summary>
         /// Use auto generated visitor to create a new object of this object. It provide a base support for clone.
         /// </summary>
         public virtual UIMItem CopyConstructor()
         {
             return new UIMItem();
         }
 
         /// <summary>
         /// Copy property value into target newItem instance. It provide a base support for clone.
         /// </summary>
         public virtual void CopyValues(ref UIMItem newItem)
         {
             // ContextMenu, Cursor, ErrorState, HighlightNew and CanToolTipFallBackToText are not
             // copied. Parent is set when the clone is added to a container.
             newItem.Id = Id;
             newItem.ImageUri = ImageUri;
             newItem.InPreset = InPreset;
             newItem.IsEnabled = IsEnabled;
             newItem.PersistKey = PersistKey;
             newItem.ShownOnHUD = ShownOnHUD;
             newItem.Template = Template;
             newItem.Text = Text;
             newItem.UIStateCacheable = UIStateCacheable;
             // This copies the effective value. A source whose calculated visibility is false
             // therefore gives the clone a client value of Collapsed.
             newItem.Visibility = Visibility;
             // This reads the getter. If the source falls back to Text, the clone receives that
             // text as an explicit ToolTip.
             newItem.ToolTip = ToolTip;
             newItem.ErrorToolTip = ErrorToolTip;
             newItem.DisabledToolTip = DisabledToolTip;
             newItem.IsActivatableInContainer = IsActivatableInContainer;
             //Don't copy Parent instance

             // Copy template type for sliders to find the correct template
             object o = GetValue("TemplateType");
             if (o != null)
                 newItem.SetValue("TemplateType", o);
         }
        #endregion

        public virtual bool NeedNotifyContainer(EUIMNotifyCode code)
        {
            return false;
        }

        #region IComparable members
        public virtual int CompareTo(UIMItem other)
        {
            // Text must be non-null on this item. The comparison is string.CompareTo, which is
            // culture-sensitive.
            return Text.CompareTo(other.Text);
        }

        public virtual object GetResortKey()
        {
            // The resort key is the name of the property to sort on, not its value.
            return TextPropertyName;
        }
        #endregion

        #region Context Menu
        /// <summary>
        /// Property name for ContextMenu
        /// </summary>
        public const string  ContextMenuPropertyName = "ContextMenu";

        /// <summary>
        /// Context menu items
        /// </summary>
        private UIMContextMenu _menuItems;

        /// <summary>
        /// Context menu items
        /// </summary>
        public UIMContextMenu ContextMenu
        {
            get
            {
                return _menuItems;
            }
            set
            {
                // Only a different instance counts as a change.
                if (!object.ReferenceEquals(_menuItems, value))
                {
                    _menuItems = value;
                    _NotifyPropertyChanged(ContextMenuPropertyName);
                }
            }
        }

        /// <summary>
        /// ICommand for context menu item selected
        /// </summary>
        public ICommand MenuItemSelectedCmd { get; private set; }

        /// <summary>
        /// Action for MenuItemSelectedCmd. <seealso cref="MenuItemSelectedCmd"/>
        /// </summary>
        /// <param name="parameter">Selected item</param>
        protected virtual void _MenuItemSelectedCmd(object parameter)
        {
            // Any parameter that is not a UIMContextMenuItem is ignored.
            UIMContextMenuItem item = parameter as UIMContextMenuItem;
            if (item != null)
            {
                // Keyboard focus changes are blocked while the command target handles the
                // selection.
                using (new KeyboardFocusBlocker())
                {
                    root_Fire_NotifyEvent(EUIMNotifyCode.ContextMenuItemSelected, item);
                }
            }
        }
        #endregion

        #region provide content

        public SearchableContent SearchContent
        {
            get
            {
                // Null means that a container merging search content skips this item.
                if (!IsSearchable)
                {
                    return null;
                }
                else
                {
                    return BuildSearchContent();
                }
            }
        }
        protected virtual SearchableContent BuildSearchContent()
        {
            return this.ProvideSearchContent();
        }

        public virtual bool IsSearchable { get; set; } = true;

        #endregion

        /// <summary>
        /// This defaults to empty rather than null. CopyValues carries it over to clones.
        /// </summary>
        public string PersistKey { get; set; } = string.Empty;
    }
}
