/*
 * Sets up the control, attaches it to its UIMRvec model and routes model events to the templated
 * AdTextBox. DataContext changes, Loaded and Unloaded move the model's ModelEvent and
 * PropertyChanged handlers. _Item_ModelEvent answers focus, selection, text, size and styling
 * requests only when the event's UIType matches this control. IsActive and IsEditorOpen drive
 * callbacks: activation makes the text box the focused element of its focus scope, deactivation
 * clears menu state and the selection, and opening the editor shows the ParametersEditor popup.
 * The Accept*Key methods report whether the control takes Enter, Escape or Tab.
 */
using Autodesk.UiaSupport;
using Autodesk.UIModel.Events;
using Autodesk.UIModel.FloatingRvec;
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Autodesk.UIModel
{
    public partial class UIMRvecControl : UserControl
    {

        private static readonly string SELECTIONOPACITY_KEY = "Editor.SelectionOpacity";

        /// <summary>
        /// Holds the text box's selected text when the popup opens, so the matching list entry can
        /// be preselected.
        /// </summary>
        private string _CachedSelectionTextWhenShowingEditor = "";
        /// <summary>
        /// These defaults are read once, when the type initialises, from the application resources.
        /// EditorSetTextColor reads the same keys again at call time.
        /// </summary>
        private static readonly Brush _DefaultTextColor = Application.Current.Resources["NormalText"] as SolidColorBrush;
        private static readonly Brush _DefaultSelectedTextBackgroundColor = Application.Current.Resources["Active"] as SolidColorBrush;
        /// <summary>
        /// The theme entry must hold a double for this cast to succeed.
        /// </summary>
        private static readonly double _DefaultSelectionOpacity = (double)Module.ThemeResource[SELECTIONOPACITY_KEY];
        private static readonly Brush _DefaultSelectedTextForegroundColor = _DefaultTextColor;
        private static readonly Brush _DefaultArrowColor = Application.Current.Resources["NormalArrowBackground"] as SolidColorBrush;
        private static readonly Brush _DefaultPanelground = Application.Current.Resources["PanelBackground"] as SolidColorBrush;
        /// <summary>
        /// Raised when a context or dropdown menu opens and cleared on close and on deactivation.
        /// It also decides whether IsEditorOpen becoming true shows the popup.
        /// </summary>
        private bool _IsContextMenuShown = false;
        public static readonly DependencyProperty IsActiveProperty =
           DependencyProperty.Register("IsActive", typeof(bool), typeof(UIMRvecControl), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(_IsActiveChanged)));
        public static readonly DependencyProperty UITypeProperty =
           DependencyProperty.Register("UIType", typeof(EUIType), typeof(UIMRvecControl), new PropertyMetadata(EUIType.PropertyPanel));
        public static readonly DependencyProperty IsEditorOpenProperty =
           DependencyProperty.Register("IsEditorOpen", typeof(bool), typeof(UIMRvecControl),
                                       new FrameworkPropertyMetadata(false, new PropertyChangedCallback(_IsEditorOpenChanged)));
        public static readonly DependencyProperty HideExtButtonOnNonEditingProperty =
            DependencyProperty.Register("HideExtButtonOnNonEditing", typeof(bool), typeof(UIMRvecControl),
                                        new FrameworkPropertyMetadata(false));

        /// <summary>
        /// The private field names are registered under public property names, and each is reached
        /// through the matching CLR wrapper.
        /// </summary>
        private static readonly DependencyProperty _TextColor =
            DependencyProperty.Register("TextColor", typeof(Brush), typeof(UIMRvecControl), new PropertyMetadata(_DefaultTextColor));

        private static readonly DependencyProperty _SelectionOpacity =
            DependencyProperty.Register("SelectionOpacity", typeof(double), typeof(UIMRvecControl), new PropertyMetadata(_DefaultSelectionOpacity));

        private static readonly DependencyProperty _SelectedTextBackgroundColor =
            DependencyProperty.Register("SelectedTextBackgroundColor", typeof(Brush), typeof(UIMRvecControl), new PropertyMetadata(_DefaultSelectedTextBackgroundColor));

        private static readonly DependencyProperty _SelectedTextForegroundColor =
            DependencyProperty.Register("SelectedTextForegroundColor", typeof(Brush), typeof(UIMRvecControl), new PropertyMetadata(_DefaultSelectedTextForegroundColor));

        private static readonly DependencyProperty _ArrowButtonColor =
            DependencyProperty.Register("ArrowButtonColor", typeof(Brush), typeof(UIMRvecControl), new PropertyMetadata(_DefaultArrowColor));

        private static readonly DependencyProperty _FontSizeScale =
            DependencyProperty.Register("FontSizeScale", typeof(double), typeof(UIMRvecControl), new PropertyMetadata(1.0));

        private static readonly DependencyProperty _ArrowScale =
            DependencyProperty.Register("ArrowScale", typeof(double), typeof(UIMRvecControl), new PropertyMetadata(1.0));

        private static readonly DependencyProperty _EnableArrow =
            DependencyProperty.Register("EnableArrow", typeof(bool), typeof(UIMRvecControl), new PropertyMetadata(true));

        private static readonly DependencyProperty _DefaultBackground =
            DependencyProperty.Register("DefaultBackground", typeof(Brush), typeof(UIMRvecControl), new PropertyMetadata(_DefaultPanelground));

        /// <summary>
        /// Set by _Item_PropertyChanged and consumed by RvecTextBox_LayoutUpdated.
        /// </summary>
        private bool _bWasTextChanged = false;
        private Popup? _Popup = null;
        /// <summary>
        /// Raised by explicit EditorSetSelection events and cleared at Background dispatcher
        /// priority or by the next GotKeyboardFocus.
        /// </summary>
        private bool _RecentExplicitSelection = false;
        /// <summary>
        /// Static, so a reset started by one instance is seen by every instance's
        /// EditorSetSelection handling.
        /// </summary>
        private static bool _IsResettingSiblingSelection = false;

        /// <summary>
        /// Scoped counter that marks the time while a dropdown button's
        /// context menu is being opened, so that SetFocus requests raised
        /// meanwhile are ignored.
        /// </summary>
        private class DropdownMenuButtonOpening : IDisposable
        {
            /// <summary>
            /// The counter is static, so a menu opening in any instance blocks SetFocus handling in
            /// all of them. A count rather than a bool keeps nested scopes correct.
            /// </summary>
            private static int _countOpening = 0;
            public static bool IsMenuOpening() { return (0 < _countOpening); }
            public DropdownMenuButtonOpening() { _countOpening++; }
            public void Dispose() { _countOpening--; }
        }


        public bool IsActive
        {
            // Only code in this assembly can set IsActive. _IsActiveChanged reacts to every
            // change.
            get { return (bool)GetValue(IsActiveProperty); } internal set { SetValue(IsActiveProperty, value); }
        }

        internal EUIType UIType
        {
            get { return (EUIType)GetValue(UITypeProperty); } set { SetValue(UITypeProperty, value); }
        }

        /// <summary>
        /// Does nothing when the template has no RvecTextBox yet.
        /// </summary>
        public void SetTextBoxFocused()
        {
            TextBox? rvectextbox = GetTextBox();
            if (rvectextbox != null)
            {
                rvectextbox.Focus();
            }
        }

        public bool IsEditorOpen
        {
            get { return (bool)GetValue(IsEditorOpenProperty); } set { SetValue(IsEditorOpenProperty, value); }
        }

        /// <summary>
        /// Written by the EditorLockSelection model event. When true, it closes the
        /// _ShouldApplyFocusSelection gate.
        /// </summary>
        public bool LockSelection { get; set; } = false;

        /// <summary>
        /// The popup is shown only when IsEditorOpen becomes true while a context menu is marked
        /// shown. Every other change, including true without a menu, runs the cleanup.
        /// </summary>
        private static void _IsEditorOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var rvecC = d as UIMRvecControl;
            if (d != null)
            {
                if ((bool)e.NewValue && rvecC!._IsContextMenuShown)
                {
                    rvecC!._ShowParametersEditor();
                }
                else
                {
                    rvecC!._HideParametersEditorCleanup();
                }
            }
        }

        public bool HideExtButtonOnNonEditing
        {
            get { return (bool)GetValue(HideExtButtonOnNonEditingProperty); } set { SetValue(HideExtButtonOnNonEditingProperty, value); }
        }

        /// <summary>
        /// The popup comes from resources, is placed under the "_Underline" template part and is at
        /// least as wide as it. Its DataContext is the model, so the two-way IsOpen binding follows
        /// the model's IsEditorOpen rather than this control's. The cached selected text then
        /// preselects the equal list entry; for example, a selected "Width" picks a "Width" entry
        /// if one exists.
        /// </summary>
        void _ShowParametersEditor()
        {
            _Popup = FindResource("ParametersEditor") as Popup;
            if (_Popup != null)
            {
                TextBox? textBox = GetTextBox();
                if(textBox != null)
                    _CachedSelectionTextWhenShowingEditor = textBox.SelectedText;

                FrameworkElement underlayMater = GetTemplateChild("_Underline") as FrameworkElement;

                _Popup.DataContext = DataContext;
                _Popup!.PlacementTarget = underlayMater;
                _Popup!.MinWidth = underlayMater.ActualWidth;
                Binding binding = new Binding("IsEditorOpen");
                binding.Mode = BindingMode.TwoWay;
                _Popup!.SetBinding(Popup.IsOpenProperty, binding);

                SetTextBoxFocused();
                Selector? sel = _ParametersViewBox;
                if(sel != null)
                    sel!.SelectedItem = _CachedSelectionTextWhenShowingEditor;
            }
        }

        void _HideParametersEditor()
        {
            // Focus goes back to the text box before the popup closes. Setting IsOpen to false
            // also writes back through the two-way binding.
            SetTextBoxFocused();
            if (_Popup != null)
            {
                _Popup.IsOpen = false;
            }
        }

        /// <summary>
        /// Detaches the popup's model, placement target and bindings, then nulls _Popup so
        /// _IsParametersEditorOpen reads false.
        /// </summary>
        void _HideParametersEditorCleanup()
        {
            if (_Popup != null)
            {
                _Popup!.DataContext = null;
                _Popup!.PlacementTarget = null;
                DependencyObject? d = _Popup;
                BindingOperations.ClearAllBindings(d);
            }

            _Popup = null;
        }

        public UIMRvecControl()
        {
            InitializeComponent();

            // NormalBackground is the starting background. EditorSetTextColor reads the same key
            // again later.
            this.Background = Application.Current.Resources["NormalBackground"] as SolidColorBrush;
            this.IsVisibleChanged += _IsVisibleChanged;
            this.DataContextChanged += _RvecControl_DataContextChanged;
            this.Unloaded += _RvecControl_Unloaded;
            this.Loaded += _RvecControl_Loaded;
        }

        /// <summary>
        /// _HookEvents needs the templated text box, so it runs only after the template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _HookEvents();
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new UIMRvecControlAutomationPeer(this);
        }

        /// <summary>
        /// Handlers move from the old model to the new one, so only the current model can call into
        /// this control.
        /// </summary>
        private void _RvecControl_DataContextChanged(Object? sender, DependencyPropertyChangedEventArgs e)
        {
            UIMRvec oldItem = e.OldValue as UIMRvec;
            UIMRvec newItem = e.NewValue as UIMRvec;

            if (oldItem != null)
            {
                _UnhookItemEvents(oldItem);
            }
            if (newItem != null)
            {
                _HookItemEvents(newItem);
            }
        }

        private void _RvecControl_Unloaded(Object? sender, RoutedEventArgs e)
        {
            // The model events are unhooked, so the item no longer calls into this control.
            // Loaded hooks them again.
            if (DataContext is UIMRvec item)
            {
                _UnhookItemEvents(item);
            }
        }

        /// <summary>
        /// Unhooking first keeps a Loaded without a preceding Unloaded from subscribing the
        /// handlers twice.
        /// </summary>
        private void _RvecControl_Loaded(Object? sender, RoutedEventArgs e)
        {
            if (DataContext is UIMRvec item)
            {
                _UnhookItemEvents(item);
                _HookItemEvents(item);
            }
        }

        private void _HookItemEvents(UIMRvec item)
        {
            item.ModelEvent += _Item_ModelEvent;
            item.PropertyChanged += _Item_PropertyChanged;
        }

        private void _UnhookItemEvents(UIMRvec item)
        {
            item.ModelEvent -= _Item_ModelEvent;
            item.PropertyChanged -= _Item_PropertyChanged;
        }

        /// <summary>
        /// The UIType filter lets controls of different UI types share one model and act only on
        /// their own events. Events also need the template's text box to be an AdTextBox.
        /// </summary>
        private void _Item_ModelEvent(Object? sender, ModelEventArgs args)
        {
            if (args.UIType != UIType)
            {
                return;
            }

            if(GetTextBox() is not AdTextBox box)
            {
                return;
            }

            switch (args.EventType)
            {
                case EModelEventType.HasFocus:
                    if (args is not HasFocusEventArgs hasFocusEventArgs)
                        break;
                    hasFocusEventArgs.HasFocus = box._HasFocus();
                    break;
                case EModelEventType.SetFocus:
                    // A focus request for a HUD control closes the floating window first.
                    if (UIType == EUIType.HUD)
                    {
                        FloatingRvecControler.Instance.Close(true, false, false);
                    }

                    // Focus requests raised while a dropdown menu is opening are ignored.
                    if (DropdownMenuButtonOpening.IsMenuOpening())
                    {
                        break;
                    }

                    box._SetFocus(args);
                    break;
                case EModelEventType.EditorGetSelection:
                    box._GetSelection((EditorSelectionEventArgs)args);
                    break;
                case EModelEventType.EditorSetSelection:
                    {
                        EditorSelectionEventArgs selectionEventArgs = (EditorSelectionEventArgs)args;
                        // A selection of start 0 and end -1 is treated as a reset, not as an
                        // explicit selection. Only explicit ones raise _RecentExplicitSelection,
                        // which a Background-priority dispatcher call clears again, so it lasts
                        // only until pending higher-priority work has run.
                        bool isSyntheticResetSelection = selectionEventArgs.Selection.Start == 0 && selectionEventArgs.Selection.End == -1;
                        if (!isSyntheticResetSelection && !_IsResettingSiblingSelection)
                        {
                            _RecentExplicitSelection = true;
                            Dispatcher.BeginInvoke(() => { _RecentExplicitSelection = false; }, DispatcherPriority.Background);
                        }
                        box._SetSelection(selectionEventArgs);
                    }
                    break;
                case EModelEventType.EditorGetSelectionText:
                    box._GetSelectionText((EditorSelectionTextEventArgs)args);
                    break;
                case EModelEventType.EditorSetSelectionText:
                    box._SetSelectionText((EditorSelectionTextEventArgs)args);
                    break;
                case EModelEventType.EditorGetBoxSize:
                    _EditorGetBoxSize(box, args as EditorGetBoxSizeEventArgs);
                    break;
                // The args are not used; the colours always come back from the application
                // resources.
                case EModelEventType.EditotSetTextColor:
                    EditorSetTextColor(args as EditorSetTextColorArgs);
                    break;
                case EModelEventType.EditorSetFontSizeScale:
                    EditorSetFontSizeScale(args as EditorSetFontSizeScaleArgs);
                    break;
                case EModelEventType.EditorLockSelection:
                    EditorLockSelection(args as EditorLockSelectionArgs);
                    break;
                // No action is taken here for these event types.
                case EModelEventType.EditorSetEnableArrow:
                    break;
                case EModelEventType.BeginEdit:
                    break;
                case EModelEventType.EndEdit:
                    break;
                case EModelEventType.RowEditEnding:
                    break;
                case EModelEventType.MouseOver:
                    break;
            }
        }

        void EditorLockSelection(EditorLockSelectionArgs editorLockSelectionArgs)
        {
            LockSelection = editorLockSelectionArgs.LockSelection;
        }

        internal void EditorSetTextColor(EditorSetTextColorArgs args)
        {
            // The colours are re-read from the application resources on each call. Selection
            // opacity goes back to the theme value.
            TextColor = Application.Current.Resources["NormalText"] as SolidColorBrush;
            SelectedTextBackgroundColor = Application.Current.Resources["Active"] as SolidColorBrush;
            SelectedTextForegroundColor = Application.Current.Resources["NormalText"] as SolidColorBrush;
            SelectionOpacity = _DefaultSelectionOpacity;
            Background = Application.Current.Resources["NormalBackground"] as SolidColorBrush;
            ArrowButtonColor = Application.Current.Resources["NormalArrowBackground"] as SolidColorBrush;
        }

        internal void EditorSetFontSizeScale(EditorSetFontSizeScaleArgs args)
        {
            // The family is built from the name string the model sends.
            FontFamily = new FontFamily(args.FontFamily);
            FontSize = args.FontSize;
            FontSizeScale = args.FontSizeScale;
        }

        internal void EditorSetEnableArrow(EditorSetEnableArrowArgs args)
        {
            EnableArrow = args.EnableArrow;
        }

        /// <summary>
        /// Returns false when the template's text box is not an AdTextBox.
        /// </summary>
        internal bool EditorGetBoxSize(EditorGetBoxSizeEventArgs getBoxArgs)
        {
            if (GetTextBox() is not AdTextBox box)
            {
                return false;
            }

            return _EditorGetBoxSize(box, getBoxArgs);
        }

        /// <summary>
        /// The measured size is scaled by FontSizeScale. For example, 100×20 with a scale of 1.5
        /// becomes 150×30.
        /// </summary>
        internal bool _EditorGetBoxSize(AdTextBox? box, EditorGetBoxSizeEventArgs? getBoxArgs)
        {
            if (box == null || getBoxArgs == null)
            {
                return false;
            }

            box._GetEditorSize(getBoxArgs);
            getBoxArgs.Size = new Size(getBoxArgs.Size.Width * FontSizeScale, getBoxArgs.Size.Height * FontSizeScale);

            return true;
        }

        private void _IsVisibleChanged(Object? sender, DependencyPropertyChangedEventArgs e)
        {
            TextBox? textBox = GetTextBox();
            //Initializing here to ensure textBox has been initialized prior to being used.
            //NOTE: Moving the Initialize to the constructor or override OnApplyTemplate did not work.
            if ((bool)e.NewValue && textBox == null)
            {
                //UpdateLayout seemed to be required to ensure textBox has been initialized prior to being used.
                UpdateLayout();
                return;
            }

            // Reset the gate on hide so the next show starts fresh.
            if (!(bool)e.NewValue)
            {
                // Clearing _HadRecentFocus means a selection kept from before the hide cannot
                // survive the next show.
                _HadRecentFocus = false;
            }
        }

        private void _HookEvents()
        {
            if (GetTextBox() is not TextBox textBox)
            {
                return;
            }

            // Passing true registers for handled events too, so the model hears the click even
            // when the text box marks MouseLeftButtonDown handled.
            textBox.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(_TextBox_MouseLeftDown), true);
            // The overflow check on layout is hooked only for property-panel controls, and UIType
            // is read when the template is applied.
            if (UIType == EUIType.PropertyPanel)
                textBox.LayoutUpdated += RvecTextBox_LayoutUpdated;
        }

        private void _TextBox_MouseLeftDown(Object? sender, MouseButtonEventArgs e)
        {
            if (DataContext is not UIMRvec item)
            {
                return;
            }

            // Left mouse button down in text box, we need to trigger an event back so that the BeginEdit UIM Command is called
            item.root_Fire_NotifyEvent(EUIMNotifyCode.MouseLeftButtonDown, null, null);
        }

        /// <summary>
        /// Commits any delayed model event first. Returns false when the root panel reports
        /// EnterKeyToCommit, when the whole text is selected (text "10" with a selection length of
        /// 2), or when either Ctrl key is held. Empty text counts as fully selected.
        /// </summary>
        public bool AcceptEnterKey()
        {
            if (DataContext is UIMRvec item)
            {
                item.CommitDelayedEvent();

                var cmdPanel = UIMItem_Extensions.GetRoot(item);
                if (cmdPanel is not null && cmdPanel.EnterKeyToCommit())
                    return false;
            }

            TextBox? textBox = GetTextBox();
            if (textBox is not null && textBox.Text is not null &&
                textBox.SelectionLength == textBox.Text.Length)
            {
                return false;
            }

            //ignore enter while ctrl is held
            return
                !Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl)
                    &&
                !Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl);
        }

        /// <summary>
        /// Escape is taken only while a menu or the parameters editor is open.
        /// </summary>
        public bool AcceptESCKey()
        {
            return _IsMenuShown || IsEditorOpen;
        }

        /// <summary>
        /// Tab is taken only while the popup is showing, matching the Tab handling in
        /// RvecControl_PreviewKeyDown.
        /// </summary>
        public bool AcceptTabKey()
        {
            return _IsParametersEditorOpen;
        }

        public TextBox? GetTextBox()
        {
            return GetTemplateChild("RvecTextBox") as TextBox;
        }

        private MenuButton? GetMenuButton()
        {
            return GetTemplateChild("RvecDropdownMenuButton") as MenuButton;
        }

        /// <summary>
        /// On activation the template is applied if needed, and the text box becomes the focused
        /// element of its focus scope, or of the control when it has none. On deactivation the menu
        /// flag is cleared and the model's focus selection is re-enabled before _DeSelect, so the
        /// gate it checks is no longer closed by those two. Exceptions from either path are caught
        /// and ignored.
        /// </summary>
        private static void _IsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (d is UIMRvecControl menu)
                {
                    if ((bool)e.NewValue)
                    {
                        TextBox? theTextBox = menu.GetTextBox();

                        if (theTextBox == null)
                        {
                            menu.ApplyTemplate();
                            theTextBox = menu.GetTextBox();
                        }

                        if (theTextBox != null)
                        {
                            DependencyObject? scope = FocusManager.GetFocusScope(theTextBox);
                            if (scope == null)
                            {
                                scope = menu;
                            }

                            FocusManager.SetFocusedElement(scope, theTextBox);
                        }
                    }
                    else
                    {
                        // RVEC control is no longer interested in menu being opened after focus lost
                        menu._IsContextMenuShown = false;

                        menu._ResetSelectionState();
                        menu._DeSelect();
                    }
                }
            }
            catch (Exception)
            {
                // ignore
            }
        }
    }
}
