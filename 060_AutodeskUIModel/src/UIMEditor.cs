/*
 * Model of an edit box that holds the text Value, display flags and an error State. Each Value
 * change raises EditChanged and the property notification at once. EditorValueChanged is debounced
 * by a 500 ms DispatcherTimer that restarts on every change, unless delay is switched off through
 * UIMEditorDelayStopper, as SetValueWithoutDelay does. CommitDelayedEvent and FinishEditing flush
 * a pending change early, and ClientState rejects updates while one is pending. Selection, size,
 * colour, font and lock requests are sent as model event arguments, and getters read back what
 * handlers wrote into them.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Autodesk.UIModel.Events;
using Autodesk.UIModel.Preset;

namespace Autodesk.UIModel
{
    [Class(Name = "UIMEditor")]
    public class UIMEditor : UIMItem, ISearchTarget, ISearchContentProvider
    {
        #region Editor Delayed Event
        /// <summary>
        /// Created on the first delayed change and reused afterwards; null means no delayed change
        /// was ever scheduled.
        /// </summary>
        private DispatcherTimer DelayEditTimer { get; set; }

        /// <summary>
        /// When false, a Value change fires EditorValueChanged synchronously instead of scheduling
        /// the timer.
        /// </summary>
        private bool ShouldEditorEventDelay { get; set; } = true;

        /// <summary>
        /// The constructor saves the editor's delay flag and turns it off, and Dispose restores the
        /// saved value; nested stoppers restore correctly as long as they end in reverse order.
        /// </summary>
        internal class UIMEditorDelayStopper : IDisposable
        {
            private UIMEditor Editor { get; set; }

            private bool OriginalStatus { get; set; }
            public UIMEditorDelayStopper(UIMEditor editor)
            {
                Editor = editor;
                OriginalStatus = Editor.ShouldEditorEventDelay;
                Editor.ShouldEditorEventDelay = false;
            }

            public void Dispose()
            {
                if (Editor != null)
                {
                    Editor.ShouldEditorEventDelay = OriginalStatus;
                }
            }
        }
        #endregion

        #region Constructor
        public UIMEditor()
        {
            Template = UITemplate.EditorDefault;
            InPreset = true;
        }
        #endregion

        #region Common Methods
        protected override void DisposeManagedResources()
        {
            // Stopping the timer keeps a queued EditorValueChanged from firing after disposal.
            base.DisposeManagedResources();
            if (DelayEditTimer != null)
            {
                DelayEditTimer.Stop();
            }
        }
        
        /// <summary>
        /// Stops the timer before notifying, so IsValueChangePending is already false while
        /// handlers run and ClientState updates are accepted again; it is also called directly with
        /// null arguments.
        /// </summary>
        private void DelayEditTimer_Tick(object sender, EventArgs e)
        {
            if (DelayEditTimer != null)
            {
                DelayEditTimer.Stop();
            }

            root_Fire_NotifyEvent(EUIMNotifyCode.EditorValueChanged);
        }

        private void DelayFireEditorChangeEvent()
        {
            if (DelayEditTimer == null)
            {
                SetTimer();
            }

            // Stop then Start restarts the interval, so three changes 100 ms apart fire a single
            // EditorValueChanged about 500 ms after the third.
            DelayEditTimer.Stop();
            DelayEditTimer.Start();
        }

        private void SetTimer()
        {
            DelayEditTimer = new DispatcherTimer();
            DelayEditTimer.Tick += new EventHandler(DelayEditTimer_Tick);
            DelayEditTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
        }

        private bool IsValueChangePending()
        {
            // IsEnabled is true from Start until the tick handler or disposal stops the timer,
            // which is exactly the window in which a change is waiting.
            return DelayEditTimer != null && DelayEditTimer.IsEnabled;
        }

        public void CommitDelayedEvent()
        {
            if (IsValueChangePending())
            {
                // Fires the waiting change now; the handler stops the timer, so it will not fire a
                // second time.
                DelayEditTimer_Tick(null, null);
            }
        }
        #endregion

        #region Value and IsAutoCompleteEnabled Properties


        /// <summary>
        /// Hook for subclasses, called before _Value is replaced, so an override still reads the
        /// old value.
        /// </summary>
        protected virtual void OnBeforeValueChange()
        {
        }

        

        public const string ValuePropertyName = "Value";

        private string _Value = null;

        public string Value
        {
            set
            {
                // String.Equals treats null and empty as different, so going from null to ""
                // counts as a change.
                if (!String.Equals(_Value, value))
                {
                    OnBeforeValueChange();

                    _Value = value;

                    // EditChanged and the property notification go out on every change; only
                    // EditorValueChanged is subject to the delay.
                    root_Fire_NotifyEvent(EUIMNotifyCode.EditChanged);
                    _NotifyPropertyChanged(ValuePropertyName);

                    if (ShouldEditorEventDelay)
                    {
                        DelayFireEditorChangeEvent();
                    }
                    else
                    {
                        DelayEditTimer_Tick(null, null);
                    }
                }
            }
            get
            {
                return _Value;
            }
        }

        public const string IsAutoCompleteEnabledPropertyName = "IsAutoCompleteEnabled";
        private bool _IsAutoCompleteEnabled = false;

        public bool IsAutoCompleteEnabled
        {
            get
            {
                return _IsAutoCompleteEnabled;
            }
            set
            {
                if (_IsAutoCompleteEnabled != value)
                {
                    _IsAutoCompleteEnabled = value;
                    _NotifyPropertyChanged(IsAutoCompleteEnabledPropertyName);
                }
            }
        }

        //prevent dialog routes from waiting for the editor box.
        public void SetValueWithoutDelay(string newValue)
        {
            // The using block restores the earlier delay flag even if setting Value throws.
            using (new UIMEditorDelayStopper(this))
            {
                Value = newValue;
            }
        }

        public const string ShowColorDotPropertyName = "ShowColorDot";
        private bool _ShowColorDot = false;

        public bool ShowColorDot
        {
            set
            {
                if (_ShowColorDot != value)
                {
                    _ShowColorDot = value;
                    _NotifyPropertyChanged(ShowColorDotPropertyName);
                }
            }
            get
            {
                return _ShowColorDot;
            }
        }

        public const string ColorDotToolTipPropertyName = "ColorDotToolTip";
        private object _ColorDotToolTip = null;

        public object ColorDotToolTip
        {
            set
            {
                // The != operator on object compares references, so an equal but distinct object
                // still counts as a change.
                if (_ColorDotToolTip != value)
                {
                    _ColorDotToolTip = value;
                    _NotifyPropertyChanged(ColorDotToolTipPropertyName);
                }
            }
            get
            {
                return _ColorDotToolTip;
            }
        }

        public const string ReadOnlyPropertyName = "ReadOnly";
        private bool _ReadOnly = false;

        public bool ReadOnly
        {
            set
            {
                if (_ReadOnly != value)
                {
                    _ReadOnly = value;
                    _NotifyPropertyChanged(ReadOnlyPropertyName);
                }
            }
            get
            {
                return _ReadOnly;
            }
        }
        #endregion

        #region State Properties
        /// <summary>
        /// Return the state that combines both client state and error state
        /// </summary>
        public const string StatePropertyName = "State";
        public UIMItem.UIMErrorState State
        {
            get
            {
                // A set ClientState overrides ErrorState: with ClientState null and ErrorState X
                // the result is X, and with ClientState Y it is Y whatever ErrorState holds.
                return this.ClientState != null ? this.ClientState.Value : this.ErrorState;
            }
        }

        protected override void _ErrorStateChanged()
        {
            // A new error state drops any client override, so State falls back to ErrorState; that
            // is why the State notification is raised here.
            this._clientState = null;
            this._NotifyPropertyChanged(StatePropertyName);
            base._ErrorStateChanged();
        }

        public override UIMItem.UIMErrorState GetErrorState()
        {
            return this.State;
        }

        public UIMItem.UIMErrorState? ClientState
        {
            set
            {
                //don't update the clientState if there is pending value change event
                if (IsValueChangePending())
                {
                    return;
                }
                
                // Parent state and the State notification are refreshed only when the combined
                // State changes; setting ClientState to the value ErrorState already has leaves
                // State the same, so neither happens.
                if (_clientState != value)
                {
                    #region updates the parents error state if the state has changed
                    var oldState = this.State;
                    this._clientState = value;
                    if (oldState != this.State)
                    {
                        Parent?._UpdateErroState();
                        this._NotifyPropertyChanged(StatePropertyName);
                    }
                    #endregion
                }
            }
            get
            {
                return this._clientState;
            }
        }
        /// <summary>
        /// Public backing field; writing it directly skips the pending-change check and the
        /// notifications that the ClientState setter performs.
        /// </summary>
        public System.Nullable<UIMItem.UIMErrorState> _clientState = null;
        #endregion

        #region Editor Operation Methods
        public UIMEditorSelection Selection
        {
            get
            {
                // The getter fires a request event and returns whatever Selection the arguments
                // hold after handlers have run.
                var eventArgs = new EditorGetSelectionEventArgs();
                eventArgs.UIType = ActiveUIType;
                fire_ModelEvent(eventArgs);
                return eventArgs.Selection;
            }
            set
            {
                var eventArgs = new EditorSetSelectionEventArgs { Selection = value };
                eventArgs.UIType = ActiveUIType;
                fire_ModelEvent(eventArgs);
            }
        }

        public string SelectionText
        {
            get
            {
                EditorGetSelectionTextEventArgs eventArgs = new EditorGetSelectionTextEventArgs();
                eventArgs.UIType = ActiveUIType;
                fire_ModelEvent(eventArgs);
                return eventArgs.SelectionText;
            }
            set
            {
                EditorSetSelectionTextEventArgs eventArgs = new EditorSetSelectionTextEventArgs { SelectionText = value };
                eventArgs.UIType = ActiveUIType;
                fire_ModelEvent(eventArgs);
            }
        }

        public Size EditorSize
        {
            get
            {
                EditorGetBoxSizeEventArgs eventArgs = new EditorGetBoxSizeEventArgs();
                eventArgs.UIType = ActiveUIType;
                fire_ModelEvent(eventArgs);
                return eventArgs.Size;
            }
        }

        public void EditorSetTextColor(UInt32 rgbaText, UInt32 rgbaSelectionBackground)
        {
            // Unlike the selection, size and lock requests, the colour and font arguments are sent
            // without a UIType.
            EditorSetTextColorArgs eventArgs = new EditorSetTextColorArgs();
            eventArgs.RGBAText = rgbaText;
            eventArgs.RGBASelectionBackground = rgbaSelectionBackground;
            fire_ModelEvent(eventArgs);
        }

        public void EditorSetFontSizeScale(string fontFamily, double fontSize, double fontSizeScale)
        {
            EditorSetFontSizeScaleArgs eventArgs = new EditorSetFontSizeScaleArgs();
            eventArgs.FontFamily = fontFamily;
            eventArgs.FontSize = fontSize;
            eventArgs.FontSizeScale = fontSizeScale;
            fire_ModelEvent(eventArgs);
        }

        public void EditorSetSelectionLocked(bool bLocked)
        {
            EditorLockSelectionArgs eventArgs = new EditorLockSelectionArgs();
            eventArgs.UIType = ActiveUIType;
            eventArgs.LockSelection = bLocked;
            fire_ModelEvent(eventArgs);
        }

        public override PresetDefinition CreatePresetDefinition()
        {
            return new EditorPreset();
        }

        public void FinishEditing()
        {
            // make sure the editor box get the latest value
            CommitDelayedEvent();

            var editOutput = new UIMNotifyEventOutput<string>();
            // Handlers may reply with replacement text through editOutput; it is applied without
            // delay only when it is non-empty and differs from Value, so an empty reply never
            // clears the editor.
            root_Fire_NotifyEvent(EUIMNotifyCode.EditingFinished, null, editOutput);

            if (!String.IsNullOrEmpty(editOutput.Value) && this.Value != editOutput.Value)
            {
                this.SetValueWithoutDelay(editOutput.Value);
            }
        }

        /// <summary>
        /// Indicates whether the editbox is currently showing and accepting input
        /// </summary>
        public const string IsActivePropertyName = "IsActive";
        private bool _IsEditorActive;
        /// <summary>
        /// Activating makes the editor visible and registers it as the root's ActiveEditor;
        /// deactivating does neither and only raises the two notifications.
        /// </summary>
        public virtual bool IsActive
        {
            get { return _IsEditorActive; }
            set
            {
                if (_IsEditorActive != value)
                {
                    _IsEditorActive = value;
                    if (_IsEditorActive)
                    {
                        if (this.Visibility != Visibility.Visible)
                        {
                            this.Visibility = Visibility.Visible;
                        }

                        if (this.GetRoot() != null)
                        {
                            this.GetRoot().ActiveEditor = this;
                        }
                    }
                    _NotifyPropertyChanged(IsActivePropertyName);
                    root_Fire_NotifyEvent(EUIMNotifyCode.IsActiveChanged);
                }
            }
        }

        #endregion

        /// <summary>
        /// returns a new object that duplicates this object.
        /// </summary>
        public override UIMItem CopyConstructor()
        {
           // Returns a fresh editor; CopyValues transfers the state separately.
           return new UIMEditor();
        }

        /// <summary>
        /// Copy all non-[Xml/nonvisible]-serializable props from "this" into "newItem"
        /// note: this does not copy the childs collection; this must be done separately at a derived level
        /// </summary>
        public override void CopyValues(ref UIMItem newItem)
        {
            base.CopyValues(ref newItem);
            UIMEditor otherEditor = newItem as UIMEditor;
            if (otherEditor != null)
            {
                // Value is copied without delay, so the copy fires EditorValueChanged at once
                // instead of starting its own timer; ClientState is assigned after ErrorState, so
                // the client override runs after the _ErrorStateChanged override that clears it.
                otherEditor.SetValueWithoutDelay(this.Value);
                otherEditor.ReadOnly = this.ReadOnly;
                otherEditor.ErrorState = this.ErrorState;
                otherEditor.ClientState = this.ClientState;
                otherEditor.ReadOnly = this.ReadOnly;
            }
        }

        /// <summary>
        /// Always notify ListItem containers about editor changes so that sorting keeps working
        /// </summary>
        public override bool NeedNotifyContainer(EUIMNotifyCode code)
        {
            // Only EditorValueChanged is passed to containers, the same code GetResortKey returns,
            // because Value is what CompareTo sorts by.
            return code == EUIMNotifyCode.EditorValueChanged;
        }

        /// <summary>
        /// Used for sorting and enumeration
        /// </summary>
        /// <param name="other">The item to compare to</param>
        /// <returns>CompareTo result</returns>
        public override int CompareTo(UIMItem other)
        {
            UIMEditor editor = other as UIMEditor;
            if (editor != null)
            {
                // string.Compare is culture-sensitive and orders null first, so null sorts before
                // "", and "" sorts before "a".
                return string.Compare(Value, editor.Value);
            }

            // Comparing with anything that is not an editor, including null, throws
            // InvalidOperationException.
            throw new System.InvalidOperationException(); // Invalid argument type
        }

        public override object GetResortKey()
        {
            return EUIMNotifyCode.EditorValueChanged;
        }

        #region Setup Methods

        public override void SetupUI(UIMItemMeta meta)
        {
            base.SetupUI(meta);

            UIMEditorMeta editorMeta = meta as UIMEditorMeta;
            if (editorMeta != null)
            {
                // Only a non-empty tooltip from the meta replaces the current one; a null or empty
                // value leaves it unchanged.
                if (!string.IsNullOrEmpty(editorMeta.ColorDotToolTip))
                {
                    this.ColorDotToolTip = editorMeta.ColorDotToolTip;
                }
            }
        }

        #endregion

        #region SearchTarget
        protected override SearchableContent BuildSearchContent()
        {
            var content = base.BuildSearchContent();
            // Adds the current Value to the base searchable content, so searches can match the
            // editor's text.
            if (Value != null)
            {
                content.contents.Add(Value);
            }
            return content;
        }
        #endregion
    }
}
