/*
 * A WPF user control that shows one UIMCmdPanel at a time as its DataContext, together with a
 * breadcrumb, a scroll viewer and an optional floating toolbar. Instances are kept in a static
 * dictionary keyed by category and created lazily through Get, since the constructor is private;
 * callers keep a separate static stack with push, pop and peek. Building the first instance
 * attaches a static theme watcher, which copies the application's theme dictionary source into
 * every instance. SetPanel binds data, ReadyToDisplay lays out and sets up the toolbar, and
 * RemovePanel persists state and unbinds. Key events, breadcrumb events and resize steps are
 * raised outward through NotifyEvent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Interaction logic for CmdPanel.xaml
    /// </summary>
    public partial class CmdPanel : UserControl, IAutoResizablePanel, IThemeSupport
    {
        /// <summary>
        /// Created lazily by _ShowToolBar. Cleared by _HideToolBar so that the next show builds a
        /// new host.
        /// </summary>
        private UIMToolBarDefaultHost _ToolBarHost;

        /// <summary>
        /// Only callers push. PopCmdPanel removes an entry only when it is on top.
        /// </summary>
        private static Stack<CmdPanel> _cmdPanels = new Stack<CmdPanel>();

        /// <summary>
        /// One panel per category. Get is the only place here that adds entries.
        /// </summary>
        private static Dictionary<string, CmdPanel> _Instances = new Dictionary<string, CmdPanel>();

        /// <summary>
        /// Identifies the Theme dependency property
        /// </summary>
        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.Register("Theme", typeof(UIMColorTheme), typeof(CmdPanel), new PropertyMetadata(null));

        /// <summary>
        /// Monitor style change
        /// </summary>
        private static void _StartWatchoutThemeChange()
        {
            // Removing before adding keeps the handler from being attached twice if this runs
            // again.
            UIMThemeManager.Instance.PropertyChanged -= _Instance_PropertyChanged;
            UIMThemeManager.Instance.PropertyChanged += _Instance_PropertyChanged;
        }

        /// <summary>
        /// Handles the property changed event for the theme manager instance.
        /// </summary>
        /// <remarks>This method updates the resource dictionary of all registered CmdPanel instances
        /// when the CurrentThemeType property of the theme manager changes. It ensures that the new theme
        /// is applied consistently across all instances.</remarks>
        /// <param name="sender">The source of the property change event, typically the theme manager instance.</param>
        /// <param name="e">The event data containing information about the property that changed.</param>
        private static void _Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(UIMThemeManager.CurrentThemeType))
            {
                // Assumes index 0 of the application's merged dictionaries holds the theme, and
                // the same index on each panel. An empty collection throws
                // ArgumentOutOfRangeException.
                Uri themeSourceUri = Application.Current.Resources.MergedDictionaries[0].Source;
                foreach (KeyValuePair<string, CmdPanel> _Instance in _Instances)
                {
                    _Instance.Value.Resources.MergedDictionaries[0].Source = themeSourceUri;
                }
            }
        }

        public static void PushCmdPanel(CmdPanel panel)
        {
            _cmdPanels.Push(panel);
        }

        public static void PopCmdPanel(CmdPanel panel)
        {
            // A panel that is not on top is left in place, so out-of-order pops are ignored.
            if (ReferenceEquals(PeekCmdPanel(), panel))
            {
                _cmdPanels.Pop();
            }
        }

        public static CmdPanel PeekCmdPanel()
        {
            if (_cmdPanels.Count > 0)
            {
                return _cmdPanels.Peek();
            }
            return null;
        }

        public static CmdPanel[] GetCmdPanels()
        {
            if (_cmdPanels.Count > 0)
            {
                // Stack.ToArray lists the top first. When the stack is empty this returns null
                // rather than an empty array.
                return _cmdPanels.ToArray();
            }
            return null;
        }

        public static CmdPanel Get(string category)
        {
            CmdPanel ret = null;
            // A missing category creates and registers a panel. FindByItem uses the empty string
            // as its default category, and a null key throws from Dictionary.
            if (!_Instances.TryGetValue(category, out ret))
            {
                ret = new CmdPanel();
                _Instances.Add(category, ret);
            }
            return ret;
        }

        /// <summary>
        /// find "active" single CmdPanel from curent list of instances.
        /// </summary>
        /// <param name="item">it is used to get root: panel</param>
        public static CmdPanel FindByItem(UIMItem item)
        {
            // With no instances yet, the default empty-category panel is created and returned.
            if (_Instances.Count == 0)
            {
                return Get(string.Empty);
            }
            if (item != null)
            {
                UIMCmdPanel cmdpanel = item.GetRoot();
                if (cmdpanel != null)
                {
                    foreach (KeyValuePair<string, CmdPanel> kv in _Instances)
                    {
                        // DataContext is typed object, so this is a reference comparison against
                        // the item's root panel data.
                        if (kv.Value?.DataContext == cmdpanel)
                        {
                            return kv.Value;
                        }
                    }
                }
            }
            // Fallback: the first instance that shows any data, in dictionary enumeration order.
            foreach (KeyValuePair<string, CmdPanel> kv in _Instances)
            {
                if (kv.Value.DataContext != null)
                {
                    return kv.Value;
                }
            }
            // The earlier count check guarantees at least one entry here.
            return _Instances.First().Value;
        }

        public static void DisableToolBars(bool bDisable)
        {
            // Panels that have no toolbar host ignore the call.
            foreach (CmdPanel panel in _Instances.Values)
            {
                panel.DisableToolBar(bDisable);
            }
        }

        /// <summary>
        /// Focus UI element having the given ID.
        /// </summary>
        /// <param name="id">the assigned ID for the UI element.</param>
        public void FocusItemById(string id)
        {
            // Nothing happens when no matching element exists.
            FrameworkElement element = FindItemById(this, id);
            element?.Focus();
        }

        /// <summary>
        /// depth first search for the named element
        /// </summary>
        private static FrameworkElement FindItemById(DependencyObject dependencyObject, string id)
        {
            // The search visits a child, then its whole subtree, before the next sibling, so the
            // first match in visual-tree order wins. Elements that are not focusable are still
            // searched below.
            int childrenCount = VisualTreeHelper.GetChildrenCount(dependencyObject);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(dependencyObject, i);
                if (child is FrameworkElement frameworkELement && frameworkELement.Focusable)
                {
                    if (frameworkELement.DataContext is UIMItem uimItem)
                    {
                        if (uimItem.Id == id)
                        {
                            //no check on IsVisible
                            return frameworkELement;
                        }
                    }
                }
                FrameworkElement frameworkElement = FindItemById(child, id);
                if (frameworkElement != null)
                {
                    return frameworkElement;
                }
            }
            return null;
        }
        private CmdPanel()
        {
            InitializeComponent();

            Uri themeSourceUri = UIMThemeManager.Instance.CurrentThemeFileUri;
            // The initial theme comes from the manager. Later changes arrive through
            // _Instance_PropertyChanged, which reads from the application resources instead.
            this.Resources.MergedDictionaries[0].Source = themeSourceUri;

            //since we know the container is a panel.
            PART_CommandControlButtonContainer.DataContext = this;

            // Theme follows the manager's UIMTheme property through this binding.
            Binding binding = new Binding(nameof(UIMThemeManager.UIMTheme));
            binding.Source = UIMThemeManager.Instance;
            this.SetBinding(ThemeProperty, binding);

            this.PreviewKeyDown += CmdPanel_PreviewKeyDown;

            // Fires PART_ScrollViewer_IsVisibleChanged whenever the vertical scrollbar appears or
            // disappears.
            DependencyPropertyDescriptor.FromProperty(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, typeof(ScrollViewer))
                                        .AddValueChanged(PART_ScrollViewer, PART_ScrollViewer_IsVisibleChanged);

            // Get adds the new panel only after the constructor returns, so the count is 0 only
            // while the first panel is built.
            if (_Instances.Count == 0)
            {
                _StartWatchoutThemeChange();
            }
        }

        /// <summary>
        /// Scroll Bar may appear after resize
        /// This Visibility changed event is only watched within auto resize cycle
        /// </summary>
        private void PART_ScrollViewer_IsVisibleChanged(object sender, EventArgs e)
        {
            // The flag is cleared at once, so a single oversize cycle triggers at most one
            // deferred height reset.
            if (AutoResizeAfterOversize && PART_ScrollViewer.ComputedVerticalScrollBarVisibility != Visibility.Visible)
            {
                AutoResizeAfterOversize = false;
                //ensure the resize to be done after layout is updated.
                Dispatcher.InvokeAsync(() =>
                {
                    //still no Scroll Bar. It means that AutoResize fits and resizable
                    if (PART_ScrollViewer.ComputedVerticalScrollBarVisibility != Visibility.Visible)
                    {
                        // A NaN height lets the control size to its content; IsAutoResizeEnabled
                        // reads this same condition.
                        Height = double.NaN;
                    }
                });
            }
        }

        /// <summary>
        /// Timing logic for determining regular resolution.
        /// in WPF, KeyDown/KeyUp is only "regular", but the msdn doc says from Win32 PreKeyDown/KeyDown/TranslatedMessage launching order.
        /// PreviewKeyDown happens before Keyboard.PreviewKeyDown, and the Enter KeyDown is Handled, which causes dialog to commit.
        /// Use this Panel event, it is after the TranslatedMessage is called.
        /// </summary>
        private void CmdPanel_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter is acted on; every other key passes through untouched.
            if (e.Key == Key.Enter)
            {
                //reset the PreCommitError flag when user attempts to do another input
                UIMCmdPanel c = CmdPanelData;
                c?.SetCommitError(true);
            }
        }


        public UIMColorTheme Theme
        {
            get { return (UIMColorTheme)GetValue(ThemeProperty); }
            set { SetValue(ThemeProperty, value); }
        }

        /// <summary>
        /// Null whenever DataContext is not a UIMCmdPanel, for example before SetPanel or after
        /// RemovePanel clears it.
        /// </summary>
        public UIMCmdPanel CmdPanelData => DataContext as UIMCmdPanel;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            PART_BreadCrumb.Owner = this;
            // Unsubscribing first keeps repeated template application from firing each handler
            // more than once.
            PART_BreadCrumb.Source.PreviewActiveItem -= _BreadCrumb_PreviewActiveItem;
            PART_BreadCrumb.Source.PreviewActiveItem += _BreadCrumb_PreviewActiveItem;
            PART_BreadCrumb.Source.PreviewActiveItemNameChange -= Source_PreviewActiveItemNameChange;
            PART_BreadCrumb.Source.PreviewActiveItemNameChange += Source_PreviewActiveItemNameChange;
        }

        private void Source_PreviewActiveItemNameChange(object sender, UIMNotifyEventArgs e)
        {
            if (!(sender is UIMBreadCrumb bc))
            {
                return;
            }
            // The panel argument is null. The breadcrumb's output object is passed along so that
            // handlers can fill it in.
            fire_NotifyEvent(EUIMNotifyCode.PreviewContextNameChange, null, e.TargetItem, null, e.Output);
        }

        /// <summary>
        /// Ignores senders that are not a UIMBreadCrumb. Otherwise it raises ActivateContext with
        /// the breadcrumb as the item.
        /// </summary>
        private void _BreadCrumb_PreviewActiveItem(object sender, EventArgs e)
        {
            if (!(sender is UIMBreadCrumb bc))
            {
                return;
            }
            //otherwise, the customer would have cancelled
            fire_NotifyEvent(EUIMNotifyCode.ActivateContext, null, bc, null, null);
        }

        public UIMItem FindControl(string controlId)
        {
            UIMCmdPanel c = CmdPanelData;
            // Without panel data there is nothing to search, so the result is null.
            if (c == null)
            {
                return null;
            }
            return c.Find(controlId, true);
        }

        public UIMBreadCrumbItem AddBreadCrumb(string id, string text, object tag = null)
        {
            return PART_BreadCrumb.CreateItem(id, text, tag);
        }

        public void RemoveBreadCrumb(string id)
        {
            // The as-cast yields null for an item that is not a UIMBreadCrumbItem, which makes the
            // call a no-op.
            UIMBreadCrumbItem bcItem = PART_BreadCrumb.Source.Items[id] as UIMBreadCrumbItem;
            if (bcItem != null)
            {
                PART_BreadCrumb.DestroyItem(bcItem);
            }
        }

        public void SwitchBreadCrumb(string id)
        {
            UIMBreadCrumbItem bcItem = PART_BreadCrumb.Source.Items[id] as UIMBreadCrumbItem;
            if (bcItem != null)
            {
                // Activation is set on the item's parent breadcrumb. If the parent is of another
                // type, nothing changes.
                if (bcItem.Parent is UIMBreadCrumb p)
                {
                    p.ActiveItem = bcItem;
                }
            }
        }

        public void EnableBreadCrumb(string id, bool enable)
        {
            UIMBreadCrumbItem bcItem = PART_BreadCrumb.Source.Items[id] as UIMBreadCrumbItem;
            if (bcItem != null)
            {
                bcItem.IsEnabled = enable;
            }
        }

        public void SetBreadCrumbName(string id, string text)
        {
            UIMBreadCrumbItem bcItem = PART_BreadCrumb.Source.Items[id] as UIMBreadCrumbItem;
            if (bcItem != null)
            {
                bcItem.Text = text;
            }
        }

        //bug 18663 need to prevent user editing by double click on breadcrumb change
        public void SetBreadCrumbEditable(string id, bool bEditable)
        {
            UIMBreadCrumbItem bcItem = PART_BreadCrumb.Source.Items[id] as UIMBreadCrumbItem;
            if (bcItem != null)
            {
                bcItem.Editable = bEditable;
            }
        }

        public UIMItemCollection BreadCrumbItems => PART_BreadCrumb.Source.Items;

        //the window handle is not passed in CmdMgr.UIMCreatePanel(),the panel must hold a ref for window
        public HwndSource Host { get; set; }

        public void SetPanel(UIMCmdPanel panel)
        {
            // State is restored before the panel becomes the DataContext, so the restored values
            // are in place when bindings first read them.
            _RestoreUIStates(panel);
            panel.UI = this;

            // CmdPanelData and every binding in the control now resolve against this panel.
            DataContext = panel;

            panel.KeyboardNavigationListener?.Initialize(panel, this);

            // Each call adds one more subscription.
            panel.SearchComplete += Panel_SearchComplete;
        }

        /// <summary>
        /// this event is after commitExcHandler.
        /// </summary>
        private void Panel_SearchComplete(object sender, EventArgs e)
        {
            //the oversize flow will take care of all in terms of height, no need to set
            if (IsHandlingOversize || AutoResizeAfterOversize)
            {
                // The oversize handlers own the height here. Resetting it to NaN would undo their
                // sizing.
                return;
            }
            //auto resizable
            Height = double.NaN;
        }

        public void ReadyToDisplay()
        {
            // Layout is forced before the toolbar is shown or hidden.
            this.UpdateLayout();
            _SetupToolBar();
        }

        private void _SaveUIStates(UIMCmdPanel panel)
        {
            AdPersistUIStates persist = new AdPersistUIStates();
            persist.Persist(panel);
        }

        private void _RestoreUIStates(UIMCmdPanel panel)
        {
            AdLoadPersistedUIStates loader = new AdLoadPersistedUIStates();
            loader.Restore(panel);
        }

        public void RemovePanel(UIMCmdPanel panel)
        {
            // Persist runs first, while the panel still has its UI.
            _SaveUIStates(panel);
            panel.DisposeUI();
            panel.UI = null;
            // DataContext is cleared only if the removed panel is the one being shown. Removing
            // another panel leaves the current binding alone.
            if (ReferenceEquals(DataContext, panel))
            {
                DataContext = null;
                Keyboard.ClearFocus();
            }
            // With the data gone, this hides the toolbar.
            _SetupToolBar();
        }

        /// <summary>
        /// To Restore UI state saved in UIMCmdPanel.PanelStates when dialog is redisplayed
        /// </summary>
        public void RestorePanelStates()
        {
            // Only the scroll position is reset, to the top.
            PART_ScrollViewer.ScrollToVerticalOffset(0);
        }

        /// <summary>
        /// A panel can be defined so that it is resizable by setting height = NAN;
        /// </summary>
        public bool IsAutoResizing { set; get; }

        /// <summary>
        /// A NaN height means auto-size mode.
        /// </summary>
        public bool IsAutoResizeEnabled => double.IsNaN(Height);
        public bool IsDialogFullyInitialized { set; get; }

        public bool IsHandlingOversize { set; get; }

        public bool AutoResizeAfterOversize { get; set; }
        private void _SetupToolBar()
        {
            // A toolbar appears only when there is panel data and that data has a ToolBar.
            if (CmdPanelData != null && CmdPanelData.ToolBar != null)
            {
                _ShowToolBar();
            }
            else
            {
                _HideToolBar();
            }
        }

        private void _ShowToolBar()
        {
            if (_ToolBarHost == null)
            {
                _ToolBarHost = new UIMToolBarDefaultHost();
                // Appends this panel's category key, found by looking itself up in _Instances.
                _ToolBarHost.Title += _Instances.FirstOrDefault(x => x.Value == this).Key;
            }
            // The host is reused across calls and built only once until it is hidden.
            _ToolBarHost.ShowToolBar(CmdPanelData.ToolBar);
        }

        public void DisableToolBar(bool bDisable)
        {
            if (_ToolBarHost != null)
            {
                // Does nothing when no toolbar is open.
                WIN32Helper.DisableWindow(_ToolBarHost.Handle, bDisable);
            }
        }

        private void _HideToolBar()
        {
            if (_ToolBarHost == null)
            {
                return;
            }
            _ToolBarHost.CloseToolBar();
            _ToolBarHost = null;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            UIMCmdPanel panel = CmdPanelData;
            if (panel?.KeyboardNavigationListener != null)
            {
                // dir stays null for any other key, so those keys fall through to the base
                // handler.
                FocusNavigationDirection? dir = default(FocusNavigationDirection?);

                //the key event is perhaps targeting the keyboard navigation listener
                switch (e.Key)
                {
                    case Key.Tab:
                        {
                            // Tab without Shift moves Next; Shift+Tab moves Previous.
                            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) == 0)
                            {
                                dir = FocusNavigationDirection.Next;
                            }
                            else
                            {
                                dir = FocusNavigationDirection.Previous;
                            }
                            break;
                        }
                    case Key.Up:
                        {
                            dir = FocusNavigationDirection.Up;
                            break;
                        }
                    case Key.Down:
                        {
                            dir = FocusNavigationDirection.Down;
                            break;
                        }
                }
                if (dir != null)
                {
                    UIMCmdPanel.IKeyboardNavigationListener targetController = panel.KeyboardNavigationListener;
                    if (targetController != null)
                    {
                        // The listener gets the focused element, or null if that is not a
                        // FrameworkElement. If it handles the request, the event is marked handled
                        // and the base call is skipped, which stops default WPF navigation.
                        if (targetController.HandleNavigationRequest(Keyboard.FocusedElement as FrameworkElement, dir.Value))
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
            }
            base.OnPreviewKeyDown(e);
        }

        private void _this_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            UIMCmdPanel panel = CmdPanelData;
            if (panel == null)
            {
                return;
            }
            //e.Target is always null.
            if (e.Key != null)
            {
                Button button = e.Target as Button;
                if (button != null)
                {
                    // Only the default button with Enter, or the cancel button with Escape, raises
                    // a pre-notification. The item is the button's DataContext, or null if that is
                    // not a UIMItem.
                    if (button.IsDefault && e.Key == "\r")
                    {
                        //Enter key
                        panel.fire_NotifyEvent(EUIMNotifyCode.PreCommitByEnter, button.DataContext as UIMItem);
                    }
                    else
                    if (button.IsCancel && e.Key == "\u001b")
                    {
                        //ESC key
                        panel.fire_NotifyEvent(EUIMNotifyCode.PreCancelByESC, button.DataContext as UIMItem);
                    }
                }
            }
        }

        /// <summary>
        /// Event that is bubbled by UIMCmdItem
        /// </summary>
        public event EventHandler<UIMNotifyEventArgs> NotifyEvent;

        /// <summary>
        /// With no subscribers, nothing is built. Otherwise a UIMRecursiveMessageBlocker for this
        /// item, panel and code lives only while the handlers run.
        /// </summary>
        internal void fire_NotifyEvent(EUIMNotifyCode code, UIMCmdPanel panel, UIMItem item, UIMItem cmdItem = null, UIMNotifyEventOutputBase output = null)
        {
            if (NotifyEvent != null)
            {
                using (new UIMRecursiveMessageBlocker(item, panel, code))
                {
                    NotifyEvent(this, new UIMNotifyEventArgs(code, panel, item, cmdItem, output));
                }
            }
        }

        /// <summary>
        /// Unlike fire_NotifyEvent, this uses no blocker and swallows handler exceptions.
        /// </summary>
        internal void fire_NotifyADPEvent(UIMADPNotifyEventArgs e)
        {
            if (NotifyEvent != null)
            {
                try
                {
                    NotifyEvent(this, e);
                }
                catch (Exception)
                {
                    //do not let ADP exception stop the following steps.
                }
            }
        }

        /// <summary>
        /// Acts only in auto-size mode. IsAutoResizing is true only while the PanelAutoResized
        /// handlers run, and oversize handling follows.
        /// </summary>
        public void OnAutoResized()
        {
            if (double.IsNaN(Height))//indicates auto resizing
            {
                IsAutoResizing = true;

                fire_NotifyEvent(EUIMNotifyCode.PanelAutoResized, null, null);

                IsAutoResizing = false;

                OnHandleOversizedDialog();
            }
        }

        /// <summary>
        /// While the event runs, IsHandlingOversize is true, so Panel_SearchComplete leaves the
        /// height alone. The event goes through the panel data's notifier, not this control's.
        /// </summary>
        public void OnHandleOversizedDialog()
        {
            UIMCmdPanel cmdPanel = CmdPanelData;
            if (cmdPanel != null)
            {
                IsHandlingOversize = true;

                cmdPanel.fire_NotifyEvent(EUIMNotifyCode.HandleOversizedHeight, cmdPanel, null);

                IsHandlingOversize = false;
            }
        }
    }
}
