/*
 * Presents a UIMEditor model, taken from DataContext, through a templated text box named
 * EditorTextBox. While the control is loaded and bound to an editor, it subscribes to the model's
 * ModelEvent and answers requests for focus, selection, selected text, box size, colours and font
 * scaling by forwarding them to that text box. When keyboard focus arrives, all text is selected
 * and the control is marked active. When focus leaves, the selection collapses, editing finishes
 * and the text scrolls back to the start. Enter is reported to the root panel only when
 * AcceptEnterKey allows it, and the brush and opacity properties are seeded from application and
 * theme resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.UIModel.Events;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Interaction logic for UIMEditorControl.xaml
    /// </summary>
    public partial class UIMEditorControl : UserControl
    {
        /// <summary>
        /// These static defaults are read once, when the type is first initialized, so later
        /// resource changes reach existing controls only through EditorSetTextColor.
        /// </summary>
        private static Brush _DefaultTextColor = Application.Current.Resources["NormalText"] as SolidColorBrush;
        private static Brush _DefaultSelectedTextBackgroundColor = Application.Current.Resources["SelectedTextBackground"] as SolidColorBrush;
        private static double _DefaultSelectionOpacity = (double)Module.ThemeResource["Editor.SelectionOpacity"];
        /// <summary>
        /// Static initializers run in textual order, so this copy and the metadata defaults below
        /// depend on the brush fields above already being set; moving them earlier would capture
        /// null.
        /// </summary>
        private static Brush _DefaultSelectedTextForegroundColor = _DefaultTextColor;
        private const string SELECTIONOPACITY_KEY = "Editor.SelectionOpacity";
        /// <summary>
        /// Defaults to false. Each change runs _IsActiveChanged, which focuses the text box when
        /// the value becomes true and clears the selection when it becomes false.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(UIMEditorControl), new FrameworkPropertyMetadata(false, _IsActiveChanged));
        /// <summary>
        /// The dependency property fields are private but registered under public names, so
        /// templates bind by name while code goes through the CLR wrappers at the end of the class.
        /// </summary>
        private static readonly DependencyProperty _TextColor = DependencyProperty.Register("TextColor", typeof(Brush), typeof(UIMEditorControl), new PropertyMetadata(_DefaultTextColor));
        private static readonly DependencyProperty _SelectionOpacity = DependencyProperty.Register("SelectionOpacity", typeof(double), typeof(UIMEditorControl), new PropertyMetadata(_DefaultSelectionOpacity));
        private static readonly DependencyProperty _SelectedTextBackgroundColor = DependencyProperty.Register("SelectedTextBackgroundColor", typeof(Brush), typeof(UIMEditorControl), new PropertyMetadata(_DefaultSelectedTextBackgroundColor));
        private static readonly DependencyProperty _SelectedTextForegroundColor = DependencyProperty.Register("SelectedTextForegroundColor", typeof(Brush), typeof(UIMEditorControl), new PropertyMetadata(_DefaultSelectedTextForegroundColor));
        /// <summary>
        /// A scale of 1.0 leaves the size reported by _EditorGetBoxSize unchanged.
        /// </summary>
        private static readonly DependencyProperty _FontSizeScale = DependencyProperty.Register("FontSizeScale", typeof(double), typeof(UIMEditorControl), new PropertyMetadata(1.0));
        private static readonly DependencyProperty _Character = DependencyProperty.Register("Character", typeof(CharacterCasing), typeof(UIMEditorControl), new PropertyMetadata(CharacterCasing.Normal));

        public UIMEditorControl()
        {
            InitializeComponent();
            this.Background = Application.Current.Resources["NormalBackground"] as SolidColorBrush;
            // EditorSetTextColor never reads its argument, so passing null just reloads the
            // brushes from the current resources.
            EditorSetTextColor(null);

            // When the control becomes visible before its template is applied, update the layout.
            this.IsVisibleChanged += _IsVisibleChanged;

            // Moves the ModelEvent subscription from the previous editor to the new one; a context
            // that is not a UIMEditor is skipped on either side.
            this.DataContextChanged += _EditorControl_DataContextChanged;
            // Unloading unhooks ModelEvent, and loading hooks it again. Otherwise the model's event
            // would keep a reference to the unloaded control.
            this.Unloaded += _EditorControl_Unloaded;
            this.Loaded += _EditorControl_Loaded;
        }

        /// <summary>
        /// GetTemplateChild finds EditorTextBox only after the template is applied, so the mouse
        /// handler is attached here rather than in the constructor.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _HookMouseLeftButtonDownEvent();
        }

        private void _EditorControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UIMEditor oldValue = e.OldValue as UIMEditor;
            UIMEditor newValue = e.NewValue as UIMEditor;
            if (oldValue != null)
            {
                _UnhookFocusEvent(oldValue);
            }
            if (newValue != null)
            {
                _HookFocusEvent(newValue);
            }
        }

        private void _EditorControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is UIMEditor item)
            {
                _UnhookFocusEvent(item);
            }
        }

        /// <summary>
        /// Unhooking first keeps the handler from being attached twice when DataContextChanged
        /// already subscribed before Loaded; a double subscription would run every model request
        /// twice.
        /// </summary>
        private void _EditorControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is UIMEditor item)
            {
                _UnhookFocusEvent(item);
                _HookFocusEvent(item);
            }
        }

        private void _HookFocusEvent(UIMEditor item)
        {
            item.ModelEvent += _Item_ModelEvent;
        }

        private void _UnhookFocusEvent(UIMEditor item)
        {
            item.ModelEvent -= _Item_ModelEvent;
        }

        /// <summary>
        /// Dispatches each model request to the template text box, and requests that arrive before
        /// the template exists return without touching their arguments. HasFocus is filled only
        /// when the args really are HasFocusEventArgs, while the selection cases cast directly and
        /// throw InvalidCastException on a mismatched argument type.
        /// </summary>
        private void _Item_ModelEvent(object sender, ModelEventArgs args)
        {
            AdTextBox editorTextBox = GetTemplateChild("EditorTextBox") as AdTextBox;
            if (editorTextBox == null)
            {
                return;
            }
            switch (args.EventType)
            {
                case EModelEventType.HasFocus:
                    HasFocusEventArgs hasFocusArgs = args as HasFocusEventArgs;
                    if (hasFocusArgs != null)
                    {
                        hasFocusArgs.HasFocus = editorTextBox._HasFocus();
                    }
                    break;
                case EModelEventType.SetFocus:
                    editorTextBox._SetFocus(args);
                    break;
                case EModelEventType.EditorGetSelection:
                    editorTextBox._GetSelection((EditorSelectionEventArgs)args);
                    break;
                case EModelEventType.EditorSetSelection:
                    editorTextBox._SetSelection((EditorSelectionEventArgs)args);
                    break;
                case EModelEventType.EditorGetSelectionText:
                    editorTextBox._GetSelectionText((EditorSelectionTextEventArgs)args);
                    break;
                case EModelEventType.EditorSetSelectionText:
                    editorTextBox._SetSelectionText((EditorSelectionTextEventArgs)args);
                    break;
                case EModelEventType.EditorGetBoxSize:
                    // The boolean result is discarded here; a null or mistyped argument simply
                    // leaves the request unanswered.
                    _EditorGetBoxSize(editorTextBox, args as EditorGetBoxSizeEventArgs);
                    break;
                case EModelEventType.EditotSetTextColor:
                    EditorSetTextColor(args as EditorSetTextColorArgs);
                    break;
                case EModelEventType.EditorSetFontSizeScale:
                    EditorSetFontSizeScale(args as EditorSetFontSizeScaleArgs);
                    break;
            }
        }

        /// <summary>
        /// Reloads text, selection and background brushes from the current application resources
        /// and resets the selection opacity to the theme's.
        /// </summary>
        internal void EditorSetTextColor(EditorSetTextColorArgs args)
        {
            // The args parameter is not read. Re-reading the resources lets a theme switch reach
            // this control. The selected foreground reuses the NormalText brush, and the opacity
            // is the static value captured at type initialization rather than a fresh theme
            // lookup.
            TextColor = Application.Current.Resources["NormalText"] as SolidColorBrush;
            SelectedTextBackgroundColor = Application.Current.Resources["SelectedTextBackground"] as SolidColorBrush;
            SelectedTextForegroundColor = Application.Current.Resources["NormalText"] as SolidColorBrush;
            SelectionOpacity = _DefaultSelectionOpacity;
            Background = Application.Current.Resources["NormalBackground"] as SolidColorBrush;
        }

        internal void EditorSetFontSizeScale(EditorSetFontSizeScaleArgs args)
        {
            // The family is built from the name string in the arguments. FontSizeScale is stored
            // so that later box-size answers are scaled by it.
            FontFamily = new FontFamily(args.FontFamily);
            FontSize = args.FontSize;
            FontSizeScale = args.FontSizeScale;
        }

        internal bool _EditorGetBoxSize(AdTextBox box, EditorGetBoxSizeEventArgs getBoxArgs)
        {
            // Returns false without changes when either argument is null. Otherwise the text box
            // fills Size, which is then multiplied by FontSizeScale: for example, 100 x 20 at
            // scale 1.5 becomes 150 x 30.
            if (box == null
            || getBoxArgs == null)
            {
                return false;
            }

            box._GetEditorSize(getBoxArgs);
            getBoxArgs.Size = new Size(getBoxArgs.Size.Width * this.FontSizeScale, getBoxArgs.Size.Height * this.FontSizeScale);
            return true;
        }

        private void _IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TextBox text_template = GetTemplateChild("EditorTextBox") as TextBox;
            // Only the change to visible matters. UpdateLayout forces a measure pass, during which
            // the template is applied, so later GetTemplateChild calls can find the text box.
            if ((bool)e.NewValue && text_template == null)
            {
                this.UpdateLayout();
            }
        }

        private void _HookMouseLeftButtonDownEvent()
        {
            TextBox text_template = GetTemplateChild("EditorTextBox") as TextBox;
            if (text_template != null)
            {
                // Passing true for handledEventsToo is needed because TextBox marks
                // mouse-left-button-down as handled itself, so an ordinary handler would never
                // run.
                text_template.AddHandler(TextBox.MouseLeftButtonDownEvent, new MouseButtonEventHandler(_TextBox_MouseLeftDown), true);
            }
        }

        private void _TextBox_MouseLeftDown(object sender, MouseButtonEventArgs e)
        {
            if (!(DataContext is UIMEditor uimEditor))
            {
                return;
            }
            // Forwards the click to the root with no sender or payload; nothing happens when
            // DataContext is not a UIMEditor.
            uimEditor.root_Fire_NotifyEvent(EUIMNotifyCode.MouseLeftButtonDown, null, null);
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            // Only this assembly can set it; the keyboard-focus handler sets it to true.
            internal set { SetValue(IsActiveProperty, value); }
        }

        /// <summary>
        /// Decides whether Enter is consumed as this editor's own key. It returns false when the
        /// root panel commits on Enter, when the whole text is selected, or while either Ctrl key
        /// is down. Empty text counts as fully selected (0 of 0), so Enter in an empty box is not
        /// consumed; with "abc" and the caret between characters it returns true.
        /// </summary>
        public bool AcceptEnterKey()
        {
            UIMEditor uimEditor = DataContext as UIMEditor;
            if (uimEditor != null)
            {
                UIMCmdPanel cmdpanel = uimEditor.GetRoot();
                if (cmdpanel != null
                 && cmdpanel.EnterKeyToCommit())
                {
                    return false;
                }
            }
            TextBox text_template = GetTemplateChild("EditorTextBox") as TextBox;
            if (text_template != null
             && text_template.Text != null
             && text_template.SelectionLength == text_template.Text.Length)
            {
                return false;
            }
            if (Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                return false;
            }
            if (Keyboard.IsKeyDown(Key.RightCtrl))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// On true, logical focus moves to the text box inside its focus scope, or inside this
        /// control when no scope is found, and the editor's context menu is hooked to the box. On
        /// false, the selection is collapsed. Any exception is swallowed, so whoever sets IsActive
        /// never sees a failure.
        /// </summary>
        private static void _IsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                UIMEditorControl uimEditorControl = d as UIMEditorControl;
                if (uimEditorControl == null)
                {
                    return;
                }
                if ((bool)e.NewValue)
                {
                    TextBox text_template = uimEditorControl.GetTemplateChild("EditorTextBox") as TextBox;
                    DependencyObject focusScope = FocusManager.GetFocusScope(text_template);
                    if (focusScope == null)
                    {
                        focusScope = uimEditorControl;
                    }
                    FocusManager.SetFocusedElement(focusScope, text_template);
                    if (uimEditorControl.DataContext is not UIMEditor uimEditor)
                    {
                        return;
                    }
                    MenuItemProperties.HookContextMenuToUIElement(uimEditor, text_template);
                }
                else
                {
                    uimEditorControl._DeSelect();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starting the selection at the end of the text leaves the caret after the last character
        /// with nothing selected. The template must already be applied, because the text box is
        /// dereferenced directly.
        /// </summary>
        private void _DeSelect()
        {
            TextBox text_template = GetTemplateChild("EditorTextBox") as TextBox;
            string text = text_template.Text;
            if (text != null)
            {
                text_template.Select(text.Length, text.Length);
            }
        }

        /// <summary>
        /// DataContext must be a UIMEditor here, since it is dereferenced through the
        /// null-forgiving operator. Selecting all lets typing replace the value. IsActive is set
        /// last, so the focus work in _IsActiveChanged runs after the GotFocus notification.
        /// </summary>
        private void EditorControl_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            (DataContext as UIMEditor)!.ActiveUIType = EUIType.PropertyPanel;
            _SelectAll();
            UIMItem uimItem = DataContext as UIMItem;
            if (uimItem != null)
            {
                uimItem.root_Fire_NotifyEvent(EUIMNotifyCode.GotFocus, null, null);
            }
            IsActive = true;
        }

        private void _SelectAll()
        {
            TextBox text_template = GetTemplateChild("EditorTextBox") as TextBox;
            Keyboard.Focus(text_template);
            text_template.SelectAll();
        }

        private void EditorControl_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // When focus moves to a context menu, the selection is kept so that menu commands can
            // act on the selected text.
            if (!(e.NewFocus is ContextMenu))
            {
                _DeSelect();
            }
            UIMEditor uimEditor = DataContext as UIMEditor;
            if (uimEditor != null)
            {
                uimEditor.FinishEditing();
            }
            TextBox text_template = GetTemplateChild("EditorTextBox") as TextBox;
            // Scrolling to home shows the start of a long value once editing ends; IsActive is not
            // reset here.
            text_template.ScrollToHome();
        }

        private void EditorControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            UIMEditor uimEditor = DataContext as UIMEditor;
            if (uimEditor != null)
            {
                UIMCmdPanel cmdpanel = uimEditor.GetRoot();
                if (cmdpanel != null)
                {
                    // Every key, not only Enter, sets the commit error flag on the root panel
                    // before any other handling.
                    cmdpanel.SetCommitError(true);
                }
            }

            e.Handled = false;
            if (e.Key == Key.Enter)
            {
                if (uimEditor != null)
                {
                    // Editing is finished before AcceptEnterKey is consulted, so the model has the
                    // typed value even when Enter is passed on.
                    uimEditor.FinishEditing();
                }
                if (AcceptEnterKey())
                {
                    _OnEnterKeyDown();
                    // Marking the key handled stops the text box and its ancestors from processing
                    // this Enter; when it is not accepted, the key continues normally.
                    e.Handled = true;
                }
            }
        }

        private void _OnEnterKeyDown()
        {
            UIMEditor uimEditor = DataContext as UIMEditor;
            if (uimEditor == null)
            {
                return;
            }
            // After the root is notified, all text is reselected so the next keystroke replaces
            // the committed value.
            uimEditor.root_Fire_NotifyEvent(EUIMNotifyCode.EnterKeyDown, null, null);
            TextBox text_template = GetTemplateChild("EditorTextBox") as TextBox;
            text_template.SelectAll();
        }

        private void EditorTextBox_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            UIMEditor uimEditor = DataContext as UIMEditor;
            if (uimEditor == null)
            {
                return;
            }

            TextBox textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }

            // When the editor has no menu, the text box keeps whatever menu it already has.
            if (uimEditor.ContextMenu != null && uimEditor.ContextMenu.Items != null)
            {
                // ItemsSource is cleared and Items emptied first because WPF refuses to set
                // ItemsSource while Items still holds entries.
                textBox.ContextMenu.ItemsSource = null;
                textBox.ContextMenu.Items.Clear();
                textBox.ContextMenu.ItemsSource = uimEditor.ContextMenu.Items;
            }
        }

        /// <summary>
        /// These are CLR wrappers over the private dependency properties above; XAML bindings use
        /// the registered names directly.
        /// </summary>
        public Brush TextColor
        {
            get
            {
                return (Brush)GetValue(_TextColor);
            }
            set
            {
                SetValue(_TextColor, value);
            }
        }

        public double SelectionOpacity
        {
            get
            {
                return (double)GetValue(_SelectionOpacity);
            }
            set
            {
                SetValue(_SelectionOpacity, value);
            }
        }

        public Brush SelectedTextBackgroundColor
        {
            get
            {
                return (Brush)GetValue(_SelectedTextBackgroundColor);
            }
            set
            {
                SetValue(_SelectedTextBackgroundColor, value);
            }
        }

        public Brush SelectedTextForegroundColor
        {
            get
            {
                return (Brush)GetValue(_SelectedTextForegroundColor);
            }
            set
            {
                SetValue(_SelectedTextForegroundColor, value);
            }
        }

        public double FontSizeScale
        {
            get
            {
                return (double)GetValue(_FontSizeScale);
            }
            set
            {
                SetValue(_FontSizeScale, value);
            }
        }

        public CharacterCasing Character
        {
            get
            {
                return (CharacterCasing)GetValue(_Character);
            }
            set
            {
                SetValue(_Character, value);
            }
        }
    }
}
