/*
 * A WPF control for one document tab whose DataContext is expected to be a DocItem. When its
 * template is applied, it finds the nearest DocTabBar ancestor and keeps it as Owner. Close
 * requests, thumbnail previews, the minimize/restore/maximize state and context menu selections
 * are forwarded to that bar, and the close, preview and state requests are skipped when no bar was
 * found. While loaded, it listens to the shared theme manager to refresh the item's icon and
 * rebuild the context menu. Its automation peer names the tab by FileName plus FileExt.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using Autodesk.UIModel;
using Autodesk.UiaSupport;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public partial class DocTab : UserControl
    {
        /// <summary>
        /// Set in OnApplyTemplate to the enclosing DocTabBar, or to null if there is none.
        /// </summary>
        private UIElement m_owner = null;
        /// <summary>
        /// The second tooltip that shows the thumbnail or description; it is created on each open
        /// of the tab's own tooltip and dropped on close.
        /// </summary>
        private ToolTip m_thumbnail = null;

        public UIElement Owner
        {
            get { return m_owner; }
            set { m_owner = value; }
        }

        public DocTab()
        {
            // Any exception from loading the XAML or hooking the events is swallowed, which can
            // leave a control that is only partly built.
            try
            {
                InitializeComponent();

                Loaded += OnLoaded;
                Unloaded += OnUnloaded;
            }
            catch
            {
            }
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removing before adding keeps a single subscription when Loaded fires more than
                // once.
                UIMThemeManager.Instance.PropertyChanged -= ThemeChanged;
                UIMThemeManager.Instance.PropertyChanged += ThemeChanged;
            }
            catch { }
        }

        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unsubscribing lets the shared theme manager stop calling into this tab once it
                // is unloaded.
                UIMThemeManager.Instance.PropertyChanged -= ThemeChanged;
            }
            catch { }
        }

        void ThemeChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only a theme-type change refreshes the icon, but the context menu below is
                // rebuilt on every property change the theme manager reports.
                if (e.PropertyName == "CurrentThemeType")
                {
                    // the share theme manager will notify this event when user change the theme
                    // DocTab need to call refresh icon to reload icons.
                    DocItem item = GetItem();
                    if (item != null)
                        item.RefreshIcon();
                }

                // recreate the context for dependency object bug under high dpi
                _this.ContextMenu = new UIMContextMenuControl()
                {
                    DataContext = this.FindResource("ContextMenuModel"),
                };

                // rebind the items
                Binding binding = new Binding("Items");
                // The new menu's DataContext is the ContextMenuModel resource, so "Items" binds to
                // that model's items.
                BindingOperations.SetBinding(_this.ContextMenu, ContextMenu.ItemsSourceProperty, binding);
            }
            catch { }
        }

        public override void OnApplyTemplate()
        {
            // Walks up the visual tree until a DocTabBar is found or the root is passed.
            DependencyObject obj = VisualTreeHelper.GetParent(this);

            while (obj != null && !(obj is DocTabBar) )
            {
                obj = VisualTreeHelper.GetParent(obj);
            }

            Owner = obj as DocTabBar;

             // The tooltip events are hooked only if the tooltip is already a ToolTip object at
             // this point.
             CreateToolTip();

            base.OnApplyTemplate();
        }

        public void SetDocumentTabTutorialColor()
        {
            // Gives the tab a uniform 3-pixel cornflower-blue border.
            BorderBrush = Brushes.CornflowerBlue;
            Thickness thickness = new Thickness(3, 3, 3, 3);
            BorderThickness = thickness;
        }

        internal DocItem GetItem()
        {
            return DataContext as DocItem;
        }

        public string ToolTipText
        {
            get
            {
                // Returns the displayed name text only, without the project or path.
                return _DisplayName.Text;
            }
        }

        public int ToolTipNameLength
        {
            get
            {
                // The total length of the three texts; for example, 10, 20 and 8 characters give
                // 38.
                return _Project.Text.Length + _FilePath.Text.Length + _DisplayName.Text.Length;
            }
        }

        private async void _CloseThis()
        {
            // As an async void method, this runs the bar's close handler synchronously and then
            // awaits the UI-automation recording sync; exceptions after the await cannot be
            // observed by the caller.
            DocTabBar dtb = Owner as DocTabBar;
            if (dtb != null)
            {
                dtb.DocTab_CloseClick(this);
                await UIASupport.SyncRecordingEvent();
            }
        }

        private void close_click(object sender, RoutedEventArgs e)
        {
            _CloseThis();
        }

        public void ShowToolTip()
        {
            // Opens the tab's own tooltip from code, and the Opened handler then adds the preview.
            ToolTip t = this.ToolTip as ToolTip;
            if (t != null)
            {
                t.HasDropShadow = false;
                t.IsOpen = true;
            }
        }

        public void HideToolTip()
        {
            ToolTip t = this.ToolTip as ToolTip;
            if (t != null)
            {
                t.IsOpen = false;
            }
        }

        void CreateToolTip()
        {
            ToolTip t = this.ToolTip as ToolTip;
            if (t != null)
            {
                t.Opened += new RoutedEventHandler(OnToolTipOpen);
                t.Closed += new RoutedEventHandler(OnToolTipClose);
            }
        }

        // @brief This needs to abide by DocTabBar's IsTooltipEnabled setting.
        void OnToolTipOpen(object sender, RoutedEventArgs e)
        {
            // The tooltip, its placement target as a DocTab and that target's DocItem must all
            // exist, and the item must allow tooltips; otherwise no preview is shown.
            ToolTip toolTip = sender as ToolTip;
            if (toolTip is null)
            {
                return;
            }
            DocTab docTab = toolTip.PlacementTarget as DocTab;
            if (docTab is null)
            {
                return;
            }

            DocItem docItem = docTab.DataContext as DocItem;
            if (docItem == null ||
                !docItem.IsTooltipEnabled)
            {
                return;
            }

            m_thumbnail = new ToolTip();

            BitmapSource thumbnail = null;
            // request thumbnail preview
            DocTabBar bar = Owner as DocTabBar;
            if (bar != null)
            {
                // Requests a 172 by 130 preview, the same size given to the preview tooltip below;
                // with no bar, the thumbnail stays null.
                thumbnail = bar.OnGetDocThumbnailPreview(this, 172, 130);
            }

            if (m_thumbnail == null)
            {
                return;
            }

            // The preview is placed relative to the tab's own tooltip by DocTabToolTipAlignTool
            // below.
            m_thumbnail.HasDropShadow = false;

            m_thumbnail.Width = 172;
            m_thumbnail.Height = 130;

            Thickness bgBorderThickness = new Thickness(1);

            // setup align and preview thumbnail as tool tip.
            DocTabToolTipAlignTool.SetupToolTipThumbnailPreviewAlign(sender as ToolTip, m_thumbnail);


            // if thumbnail is null
            if (thumbnail == null)
            {
                // Without a thumbnail, the preview shows the item's Desc text instead of an image.
                m_thumbnail.Content = GetItem().Desc;
            }
            else
            {
                Image image = new Image();
                image.Source = thumbnail;

                // The image is framed by a 1-pixel black border at 25% opacity and shifted 1 pixel
                // down.
                Border backgroundBorder = new Border();
                backgroundBorder.BorderThickness = bgBorderThickness;
                backgroundBorder.BorderBrush = new SolidColorBrush
                {
                    Color = Color.FromRgb(0, 0, 0),
                    Opacity = 0.25
                };
                backgroundBorder.Margin = new Thickness(0, 1, 0, 0);
                backgroundBorder.Child = image;

                m_thumbnail.Content = backgroundBorder;
            }

            m_thumbnail.IsOpen = true;
        }

        private void OnToolTipClose(object sender, RoutedEventArgs e)
        {
            // Closing the tab's tooltip also closes the preview, and clearing the field means the
            // next open builds a fresh one.
            if (m_thumbnail != null)
            {
                m_thumbnail.IsOpen = false;
                m_thumbnail = null;
            }
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            try
            {
                // The cast throws if the menu's DataContext is not a UIMContextMenu; that error
                // and any failure in the update are swallowed, and the base handler still runs.
                UIMContextMenu cmenu = (UIMContextMenu)_this.ContextMenu.DataContext;

                UpdateUIContextMenu(cmenu);

                // A new handler is attached on each opening, so selections are routed to the bar
                // with this tab as the target.
                cmenu.CmdTarget = new DocTabContextMenuHandler(this);
            }
            catch
            {
            }

            base.OnContextMenuOpening(e);
        }

        // Handles disabling, hiding, and enabling of context menu items.
        void UpdateUIContextMenu(UIMContextMenu menu)
        {
            // Enable all and make all visible by default
            EnableAllContextMenuItems(menu);

            // Check and handle any context menu items that need hiding or disabling...
            int nMinMaxState = 2; // start with not minimized or not maximized, just normal like
            // The start value 2 matches none of the codes below (-1 minimized, 0 restored, 1
            // maximized), so without a bar all three commands stay enabled.
            DocTabBar dtb = Owner as DocTabBar;
            if (dtb != null)
            {
                nMinMaxState = dtb.OnGetDocMinMaxState(this);
            }

            foreach (UIMItem item in menu.Items)
            {
                UIMContextMenuItem mi = item as UIMContextMenuItem;
                if (mi != null)
                {
                    if (String.Equals(mi.Id, "menuMinimize"))
                    {
                        if (nMinMaxState == -1) // already minimized
                            mi.IsEnabled = false;
                        else
                            mi.IsEnabled = true;
                    }
                    else if (String.Equals(mi.Id, "menuRestore"))
                    {
                        if (nMinMaxState == 0) // already restored, not minimized nor maximized
                            mi.IsEnabled = false;
                        else
                            mi.IsEnabled = true;
                    }
                    else if (String.Equals(mi.Id, "menuMaximize"))
                    {
                        if (nMinMaxState == 1) // already maximized
                            mi.IsEnabled = false;
                        else
                            mi.IsEnabled = true;
                    }
                    else if (String.Equals(mi.Id, "menuClose"))
                    {
                        // The close item is hidden only on the AppHome tab, in line with
                        // DocItem.IsXButtonVisible.
                        if (GetItem().DocType == DocTypeEnum.AppHome) // hide close menu item inside context menu
                        {
                            mi.Visibility = Visibility.Collapsed;
                            mi.IsEnabled = false;
                        }
                        else
                        {
                            mi.Visibility = Visibility.Visible;
                            mi.IsEnabled = true;
                        }
                    }
                    else if (String.Equals(mi.Id, "AppFileSaveCmd") ||
                             String.Equals(mi.Id, "AppiPropertiesWrapperCmd"))
                    {
                        // Save and iProperties are hidden on both AppHome and TeamWeb tabs; on
                        // model tabs they follow the ribbon's command state.
                        if (GetItem().DocType == DocTypeEnum.AppHome ||
                            GetItem().DocType == DocTypeEnum.TeamWeb)
                        {
                            mi.Visibility = Visibility.Collapsed;
                            mi.IsEnabled = false;
                        }
                        else
                        {
                            mi.Visibility = Visibility.Visible;
                            mi.IsEnabled = ContentUtil.RibbonMessageHandler.IsCommandEnabled(mi.Id);
                        }
                    }
                    else
                    {
                        // Each other item's enabled state comes from the ribbon handler by its Id.
                        mi.IsEnabled = ContentUtil.RibbonMessageHandler.IsCommandEnabled(mi.Id);
                    }
                }
            }

            // Runs last, once the visibility of every item for this opening is settled.
            menu.CollapseSeparators();
        }

        // Makes all context menu items visible.
        void EnableAllContextMenuItems(UIMContextMenu menu)
        {
            // Only visibility is reset here; UpdateUIContextMenu's loop sets the enabled states
            // afterwards.
            foreach (UIMItem item in menu.Items)
            {
                item.Visibility = Visibility.Visible;
            }
        }

        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            return new DocTabAutomationPeer(this);
        }

        void MiddleMouseClose(Object sender, MouseButtonEventArgs e)
        {
            // Only the middle button closes the tab; other buttons are ignored here.
            if (e.ChangedButton == MouseButton.Middle)
            {
                _CloseThis();
            }
        }
    }

    /// <summary>
    /// Receives context menu notifications for one tab and forwards the Id of a selected command to
    /// that tab's DocTabBar.
    /// </summary>
    class DocTabContextMenuHandler : UIMCmdTarget
    {
        private DocTab _Owner;

        public DocTabContextMenuHandler(DocTab owner)
        {
            _Owner = owner;
        }

        public bool fire_NotifyEvent(EUIMNotifyCode code, UIMItem item, UIMItem cmdItem, UIMNotifyEventOutputBase output)
        {
            // we only interested in MenuItemSelect event
            if (code == EUIMNotifyCode.MenuItemSelect)
            {
                // check to see if cmd item is available
                if (cmdItem != null)
                {
                    (_Owner.Owner as DocTabBar).HandleDocTabMenuItems(_Owner, cmdItem.Id);
                }
            }
            // Returns true for every notification code, whether it was handled or not.
            return true;
        }
    }

    public class DocTabAutomationPeer : System.Windows.Automation.Peers.FrameworkElementAutomationPeer
    {
        public DocTabAutomationPeer(DocTab control)
            : base(control)
        {
        }

        protected override string GetClassNameCore()
        {
            return "DocTab";
        }

        /// <summary>
        /// AutomationId and Name both join FileName and FileExt, which recombines the split made in
        /// DocItem, so "Brac" and "ket.ipt:2" give "Bracket.ipt:2"; an owner that is not a DocTab
        /// yields an empty string.
        /// </summary>
        protected override string GetAutomationIdCore()
        {
            DocTab doctab = Owner as DocTab;
            if (doctab != null)
            {
                DocItem item = doctab.DataContext as DocItem;
                return item.FileName + item.FileExt;
            }
			return "";
        }

        protected override string GetNameCore()
        {
            DocTab doctab = Owner as DocTab;
            if (doctab != null)
            {
                DocItem item = doctab.DataContext as DocItem;
                return item.FileName + item.FileExt;
            }
			return "";
        }
    }
}
