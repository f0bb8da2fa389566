/*
 * Hosts several browser controls under breadcrumb tabs in one WPF user control. Each instance
 * keeps a map from breadcrumb items to InvBrowserControls, and a static list tracks every live
 * instance. Static entry points keyed by browser id first find the owning instance through
 * FindWithBrowserId, then delegate to a private method that scans that instance's map. Activating
 * a breadcrumb toggles its browser's visibility and raises a hosted-tab event. Unhosting the last
 * tab retires the instance: it leaves the static list, and its HwndSource is parked until
 * DestroyBrowserChildHWnd disposes it. Theme changes are pushed to the first merged dictionary of
 * every live instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;
using Autodesk.Inventor.InvRibbonUIResources;
using Autodesk.UIModel;

namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>
    /// Interaction logic for InvTabbedBrowserControl.xaml
    /// </summary>
    public partial class InvTabbedBrowserControl : UserControl, IThemeSupport
    {
        /// <summary>
        /// Several breadcrumb items may map to the same browser control. That is why unhosting
        /// checks _ContainsBrowser before detaching a control from the panel.
        /// </summary>
        private Dictionary<UIMBreadCrumbItem, InvBrowserControl> _browsersMap = new Dictionary<UIMBreadCrumbItem, InvBrowserControl>();

        /// <summary>
        /// Registers both dependency properties and subscribes once per process to theme changes.
        /// The subscription is static, so it serves all instances rather than any single control.
        /// </summary>
        static InvTabbedBrowserControl()
        {
            ThemeProperty = DependencyProperty.Register("Theme",
                                                       typeof(UIMColorTheme),
                                                       typeof(InvTabbedBrowserControl),
                                                       new PropertyMetadata(null));

            ForcedBreadCrumbOffProperty = DependencyProperty.Register("ForcedBreadCrumbOff",
                                                       typeof(bool),
                                                       typeof(InvTabbedBrowserControl),
                                                       new PropertyMetadata(false));

            UIMThemeManager.Instance.PropertyChanged += _OnThemeChanged;
        }

        public static readonly DependencyProperty ThemeProperty;
        public static readonly DependencyProperty ForcedBreadCrumbOffProperty;

        /// <summary>
        /// Only a change of CurrentThemeType reloads the theme. Each instance in _All has merged
        /// dictionary 0 repointed at the new theme file URI, so index 0 must stay the theme
        /// dictionary.
        /// </summary>
        private static void _OnThemeChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "CurrentThemeType")
            {
                Uri uri = UIMThemeManager.Instance.CurrentThemeFileUri;
                _All.ForEach(x => x.Resources.MergedDictionaries[0].Source = uri);
            }
        }

        public InvTabbedBrowserControl()
        {
            InitializeComponent();
            // This assumes the XAML declares at least one merged dictionary; index 0 is the same
            // slot that _OnThemeChanged rewrites.
            Resources.MergedDictionaries[0].Source = UIMThemeManager.Instance.CurrentThemeFileUri;


            // Registering here makes the instance reachable by the static Find methods and by
            // theme updates until its last tab is unhosted.
            _All.Add(this);
            if (UIUtil.IsMultipleDPI())
            {
                RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.HighQuality);
            }

            // Theme follows the theme manager's UIMTheme through this binding, so it needs no
            // manual updates.
            Binding binding = new Binding("UIMTheme") { Source = UIMThemeManager.Instance };
            SetBinding(ThemeProperty, binding);

        }

        /// <summary>
        /// Turns false when the last tab is unhosted and the instance leaves _All.
        /// </summary>
        public bool IsValid { get; set; } = true;
        public string Id { get; set; } 

        public UIMColorTheme Theme
        {
            get { return (UIMColorTheme)GetValue(ThemeProperty); }
            set { SetValue(ThemeProperty, value); }
        }

        public bool ForcedBreadCrumbOff
        {
            get { return (bool)GetValue(ForcedBreadCrumbOffProperty); }
            set { SetValue(ForcedBreadCrumbOffProperty, value); }
        }

        public void ShowTopSepartor(bool bShow)
        {
            _blueSeparator.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Reuses the instance whose Id equals tabbedBrowserControlId, or creates a new one, then
        /// adds a breadcrumb item bound to root.UI. bCreated reports which case happened. A new
        /// instance joins _All in its constructor, so a later call with the same id finds and
        /// reuses it. An empty tab text falls back to a localized default name.
        /// </summary>
        internal static InvTabbedBrowserControl HostBrowser(InvBrowserRoot root, string tabbedBrowserControlId, string tabId, string tabText, out bool bCreated)
        {
            bCreated = true;

            if (string.IsNullOrEmpty(tabText))
            {
                tabText = ResourceModules.StringResources["BR_DefaultBreadCrumbName"];
            }

            InvTabbedBrowserControl ctrl = null;
            
            ctrl = InvTabbedBrowserControl.Find(tabbedBrowserControlId);
            if (ctrl == null)
            {
                ctrl = new InvTabbedBrowserControl() { Id = tabbedBrowserControlId };
            }
            else
            {
                bCreated = false;
            }

            var item = ctrl._crumbCtrl.CreateItem(tabText);
            item.Id = tabId;
            item.Editable = false;
            // The resulting string keeps a literal {0} placeholder followed by the id with its
            // braces doubled. For the id a{b}, the result is BrowserBreadCrumb_{0}.a{{b}}, which
            // remains a valid format string with one placeholder.
            String formatProtected = tabbedBrowserControlId.Replace("{", "{{").Replace("}", "}}");
            item.AutomationIdFormat = string.Format("BrowserBreadCrumb_{{0}}.{0}", formatProtected);
            
            ctrl._BindBreadCrumbToBrowser(item, root.UI);
            return ctrl;
        }

        /// <summary>
        /// When the instance retires, this source is moved into _RedundantHwnds and the property is
        /// cleared.
        /// </summary>
        internal HwndSource Hwnd { get; set; }

        /// <summary>
        /// Returns the number of tabs left in the owning control. It returns 0 both when no control
        /// hosts browserId and when the last tab was just removed.
        /// </summary>
        public static int UnhostBrowser(ulong browserId, string tabId) 
        {
            InvTabbedBrowserControl ctrl = InvTabbedBrowserControl.FindWithBrowserId(browserId);
            if (ctrl != null)
            {
                return ctrl._UnhostBrowser(browserId, tabId);
            }

            return 0;
        }

        /// <summary>
        /// HwndSources of retired instances, keyed by their handle value and waiting for
        /// DestroyBrowserChildHWnd.
        /// </summary>
        static Dictionary<long, HwndSource> _RedundantHwnds = new Dictionary<long, HwndSource>();

        /// <summary>
        /// The unchecked ulong-to-long cast keeps the bit pattern, which matches the key that
        /// Handle.ToInt64 produced. An unknown handle makes the indexer throw; that exception is
        /// swallowed and the method returns false.
        /// </summary>
        public static bool DestroyBrowserChildHWnd(ulong handleId)
        {
            try
            {
                long localHandleId = (long)handleId;
                HwndSource hwnd = _RedundantHwnds[localHandleId];
                if (hwnd != null)
                {
                    hwnd.Dispose();
                    _RedundantHwnds.Remove(localHandleId);
                    return true;
                }
            }
            catch(Exception)
            { }

            return false;
        }

        public static void ShowBrowser(ulong browserId, string tabId, bool bShow)
        {
            InvTabbedBrowserControl ctrl = InvTabbedBrowserControl.FindWithBrowserId(browserId);
            if (ctrl != null)
            {
                ctrl._ShowBrowser(browserId, tabId, bShow);
            }
        }

        public static void ActivateBrowser(ulong browserId, string tabId)
        {
            InvTabbedBrowserControl ctrl = InvTabbedBrowserControl.FindWithBrowserId(browserId);
            if (ctrl != null)
            {
                ctrl._ActivateBrowser(browserId, tabId);
            }
        }

        public static bool IsActiveTab(ulong browserId, string tabId)
        {
            InvTabbedBrowserControl ctrl = InvTabbedBrowserControl.FindWithBrowserId(browserId);
            if (ctrl != null)
            {
                return ctrl._IsActiveTab(browserId, tabId);
            }

            return false;
        }

        /// <summary>
        /// Matches on browser id and exact tab id, and returns the breadcrumb's IsActive for the
        /// first matching pair.
        /// </summary>
        public bool _IsActiveTab(ulong browserId, string tabId)
        {
            foreach (KeyValuePair<UIMBreadCrumbItem, InvBrowserControl> pair in _browsersMap)
            {
                if (pair.Value.Root.BrowserId == browserId && pair.Key.Id == tabId)
                    return pair.Key.IsActive;
            }

            return false;
        }

        /// <summary>
        /// browserId only locates the owning control. The active tab reported may belong to another
        /// browser in that same control, which is why activeBrowserId is returned separately.
        /// </summary>
        public static bool GetActiveTab(ulong browserId, out ulong activeBrowserId, out string tabId)
        {
            InvTabbedBrowserControl ctrl = InvTabbedBrowserControl.FindWithBrowserId(browserId);
            if (ctrl != null)
            {
                return ctrl._GetActiveTab(out activeBrowserId, out tabId);
            }
            activeBrowserId = 0;
            tabId = "";
            return false;
        }

        /// <summary>
        /// Reports the first active breadcrumb in map enumeration order, or 0 and an empty id when
        /// no breadcrumb is active.
        /// </summary>
        private bool _GetActiveTab(out ulong activeBrowserId, out string tabId)
        {
            foreach (KeyValuePair<UIMBreadCrumbItem, InvBrowserControl> pair in _browsersMap)
            {
                if (pair.Key.IsActive)
                {
                    activeBrowserId = pair.Value.Root.BrowserId;
                    tabId = pair.Key.Id;
                    return true;
                }
            }
            activeBrowserId = 0;
            tabId = "";
            return false;
        }

        public static void EnableAllTabs(ulong browserId, bool bEnable)
        {
            InvTabbedBrowserControl ctrl = InvTabbedBrowserControl.FindWithBrowserId(browserId);
            if (ctrl != null)
            {
                ctrl._EnableAllTabs(browserId, bEnable);
            }
        }

        public static bool UpdateHostTabText(ulong browserId, string tabId, string newText)
        {
            InvTabbedBrowserControl ctrl = InvTabbedBrowserControl.FindWithBrowserId(browserId);
            if (ctrl == null)
                return false;

            foreach (KeyValuePair<UIMBreadCrumbItem, InvBrowserControl> pair in ctrl._browsersMap)
            {
                // The tab id is compared case-insensitively here, unlike the exact == comparison
                // used by the other lookups.
                if (String.Equals(pair.Key.Id, tabId, StringComparison.CurrentCultureIgnoreCase) && pair.Value.Root.BrowserId == browserId)
                {
                    pair.Key.Text = newText;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Null when no breadcrumb is active.
        /// </summary>
        public InvBrowserControl ActiveBrowserControl
        {
            get
            {
                foreach (UIMBreadCrumbItem key in _browsersMap.Keys)
                {
                    if (key != null && key.IsActive)
                    {
                        return _browsersMap[key];
                    }
                }
                return null;
            }
        }

        internal InvBrowserRoot ActiveBrowser
        {
            get
            {
                InvBrowserControl ctrl = ActiveBrowserControl;
                if (ctrl != null)
                    return ctrl.Root;

                return null;
            }
        }

        internal int BrowsersMapCount
        {
            get { return _browsersMap.Count; }
        }

        /// <summary>
        /// The control is added to the panel only once, because several breadcrumbs may share it.
        /// Dictionary.Add throws if the item is already a key. The control's initial visibility
        /// mirrors the item's IsActive.
        /// </summary>
        private void _BindBreadCrumbToBrowser(UIMBreadCrumbItem item, InvBrowserControl ctrl)
        {
            if (!_browserCtrls.Children.Contains(ctrl))
            {
                _browserCtrls.Children.Add(ctrl);
            }

            // The handler looks up the map, so events from items that are no longer mapped are
            // ignored.
            item.PropertyChanged += _BreadCrumb_IsActiveChanged;
            _browsersMap.Add(item, ctrl);

            ctrl.Visibility = (item.IsActive ? Visibility.Visible : Visibility.Collapsed);
        }

        private void _BreadCrumb_IsActiveChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsActive")
            {
                UIMBreadCrumbItem item = sender as UIMBreadCrumbItem;
                if (item != null)
                {
                    try
                    {
                        InvBrowserControl ctrl;
                        if (_browsersMap.TryGetValue(item, out ctrl))
                        {
                            bool bActive = item.IsActive;
                            ctrl.Visibility = (bActive ? Visibility.Visible : Visibility.Collapsed);

                            // Raises OnHostedTabActive with the tab's root, id and new state. Any
                            // exception from this call or from the visibility update is swallowed
                            // by the surrounding catch.
                            BrowserUtil.WithValidBrowserEvents(x => 
                            {
                                x.OnHostedTabActive(ctrl.Root, item.Id, item.IsActive);
                            });
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Removes only the first matching pair and then returns at once. Because the enumerator is
        /// never advanced after Remove, changing _browsersMap inside this foreach does not throw.
        /// </summary>
        private int _UnhostBrowser(ulong browserId, string tabId)
        {
            foreach (KeyValuePair<UIMBreadCrumbItem, InvBrowserControl> pair in _browsersMap)
            {
                if (pair.Value.Root.BrowserId == browserId && pair.Key.Id == tabId)
                {
                    _browsersMap.Remove(pair.Key);
                    _crumbCtrl.DestroyItem(pair.Key);

                    // _ContainsBrowser checks by browser id, so the control stays in the panel
                    // while another breadcrumb still maps to the same browser.
                    if (!_ContainsBrowser(browserId))
                    {
                        _browserCtrls.Children.Remove(pair.Value);
                    }

                    // With no tabs left, the instance retires. Its window source is parked for
                    // later disposal, it leaves _All so no Find method returns it, and IsValid
                    // becomes false.
                    if (_browsersMap.Count == 0)
                    {
                        if (Hwnd != null && Hwnd.Handle != IntPtr.Zero)
                        {
                            _RedundantHwnds.Add(Hwnd.Handle.ToInt64(), Hwnd);
                        }
                        Hwnd = null;

                        _All.Remove(this);

                        this.IsValid = false;
                    }

                    return _browsersMap.Count;
                }
            }

            return 0;
        }

        /// <summary>
        /// Hides or shows both the breadcrumb and its browser control without changing IsActive.
        /// </summary>
        private bool _ShowBrowser(ulong browserId, string tabId, bool bShow)
        {
            foreach (KeyValuePair<UIMBreadCrumbItem, InvBrowserControl> pair in _browsersMap)
            {
                if (pair.Value.Root.BrowserId == browserId && pair.Key.Id == tabId)
                {
                    pair.Key.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
                    pair.Value.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only sets IsActive. The browser control's visibility then follows through
        /// _BreadCrumb_IsActiveChanged when the item reports the change.
        /// </summary>
        private bool _ActivateBrowser(ulong browserId, string tabId)
        {
            foreach (KeyValuePair<UIMBreadCrumbItem, InvBrowserControl> pair in _browsersMap)
            {
                if (pair.Value.Root.BrowserId == browserId && pair.Key.Id == tabId)
                {
                    pair.Key.IsActive = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Affects every breadcrumb of this browser id and no other.
        /// </summary>
        private void _EnableAllTabs(ulong browserId, bool bEnable)
        {
            foreach (KeyValuePair<UIMBreadCrumbItem, InvBrowserControl> pair in _browsersMap)
            {
                if (pair.Value.Root.BrowserId == browserId)
                {
                    pair.Key.IsEnabled = bEnable;
                }
            }
        }

        private bool _ContainsBrowser(ulong browserId)
        {
            foreach (KeyValuePair<UIMBreadCrumbItem, InvBrowserControl> pair in _browsersMap)
            {
                if (pair.Value.Root.BrowserId == browserId)
                {
                    return true;
                }
            }

            return false;
        }

        #region static
        /// <summary>
        /// Holds every constructed instance until its last tab is unhosted. The static lookups scan
        /// it in order and return the first match.
        /// </summary>
        private static List<InvTabbedBrowserControl> _All = new List<InvTabbedBrowserControl>();
        public static InvTabbedBrowserControl Find(string id)
        {
            return _All.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Returns the first listed instance with any breadcrumb mapped to this browser id, or
        /// null.
        /// </summary>
        public static InvTabbedBrowserControl FindWithBrowserId(ulong browserId)
        {
            return _All.FirstOrDefault(x => x._ContainsBrowser(browserId));
        }

        /// <summary>
        /// Reads Hwnd on each listed instance in turn until one matches, so each of those must have
        /// Hwnd set when this is called.
        /// </summary>
        public static InvTabbedBrowserControl FindWithHwnd(long Handle)
        {
            return _All.FirstOrDefault(x => Handle == x.Hwnd.Handle.ToInt64());
        }

        /// <summary>
        /// The action must not construct an instance or unhost a last tab, since either would
        /// change _All during this foreach.
        /// </summary>
        public static void EnumTabbedBrowserControl(Action<InvTabbedBrowserControl> action)
        {
            foreach(InvTabbedBrowserControl ctrl in _All)
            {
                action(ctrl);
            }
        }

        #endregion
    }
}
