/*
 * A toggle button that opens a popup context menu while checked and closes it when unchecked.
 * Checking raises a bubbling OpenMenu event whose handler may mark it handled and supply other
 * items. The menu is then built lazily, filled and opened. When the menu closes, the button is
 * unchecked, CloseMenu is raised and the menu is discarded, so the next opening builds a fresh
 * one. An automation peer lets UI Automation toggle the button through Invoke.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Event data for OpenMenu; a handler can replace ItemsSource and set Handled so the button
    /// shows that collection instead of its own.
    /// </summary>
    public class OpenMenuEventArgs : RoutedEventArgs
    {
        public IEnumerable ItemsSource { get; set; }
    }

    public class MenuButton : ToggleButton
    {
        /// <summary>
        /// When null, the menu falls back to the UIMContextMenuStyle resource; it is read only
        /// while a menu is built, so a change applies at the next opening.
        /// </summary>
        public static readonly DependencyProperty MenuStyleProperty =
            DependencyProperty.Register("MenuStyle", typeof(Style), typeof(MenuButton)
            , new PropertyMetadata(null));

        public static readonly DependencyProperty MenuItemSelectedCmdProperty =
            DependencyProperty.Register("MenuItemSelectedCmd", typeof(ICommand), typeof(MenuButton)
            , new PropertyMetadata(null));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(MenuButton)
            , new PropertyMetadata(null));

        /// <summary>
        /// Bubbling, so an ancestor can supply the menu's items when the button is checked.
        /// </summary>
        public static readonly RoutedEvent OpenMenuEvent = EventManager.RegisterRoutedEvent("OpenMenu",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MenuButton));

        public static readonly RoutedEvent CloseMenuEvent = EventManager.RegisterRoutedEvent("CloseMenu",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MenuButton));

        private ContextMenu _menu;

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new MenuButtonAutomationPeer(this);
        }

        /// <summary>
        /// Called from the automation peer; flipping IsChecked runs the Checked or Unchecked
        /// handler just as a click would.
        /// </summary>
        public void AutomationToggleButtonClick()
        {
            IsChecked = !IsChecked;
        }

        protected override void OnClick()
        {
            // The Invoke automation event is raised only when a UI Automation client listens,
            // before the base click toggles the button.
            if (AutomationPeer.ListenerExists(AutomationEvents.InvokePatternOnInvoked))
            {
                MenuButtonAutomationPeer peer = UIElementAutomationPeer.CreatePeerForElement(this) as MenuButtonAutomationPeer;
                if (peer != null)
                {
                    peer.RaiseAutomationEvent(AutomationEvents.InvokePatternOnInvoked);
                }
            }

            base.OnClick();
        }

        #region properties

        /// <summary>
        /// Builds the menu on first use after each close, taking MenuStyle and MenuPlacement at
        /// that moment and using this button as DataContext so menu item bindings reach its
        /// properties.
        /// </summary>
        private ContextMenu Menu
        {
            get
            {
                if (_menu == null)
                {
                    _menu = new ContextMenu();

                    _menu.Style = MenuStyle ?? Module.StylesResource["UIMContextMenuStyle"] as Style;
                    _menu.PlacementTarget = this;
                    _menu.Closed += Menu_Closed;
                    _menu.PreviewKeyDown += Menu_PreviewKeyDown;
                    _menu.DataContext = this;
                    _menu.Placement = MenuPlacement;
                }

                return _menu;
            }
            set
            {
                _menu = value;
            }
        }

        public Style MenuStyle
        {
            get { return (Style)GetValue(MenuStyleProperty); }
            set { SetValue(MenuStyleProperty, value); }
        }

        /// <summary>
        /// The placement of the popup Menu.
        /// </summary>
        public PlacementMode MenuPlacement { get; set; }

        /// <summary>
        /// This command will be side effect, both Button's command and menu item's command will
        /// be invoked.
        /// </summary>
        public ICommand MenuItemSelectedCmd
        {
            get { return (ICommand)GetValue(MenuItemSelectedCmdProperty); }
            set { SetValue(MenuItemSelectedCmdProperty, value); }
        }

        /// <summary>
        /// Gets or sets an System.Collections.IEnumerable that is used
        /// to generate the content of the Popup.
        /// </summary>
        [Bindable(true)]
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        #endregion properties

        public event RoutedEventHandler OpenMenu
        {
            add { AddHandler(OpenMenuEvent, value); }
            remove { RemoveHandler(OpenMenuEvent, value); }
        }

        public event RoutedEventHandler CloseMenu
        {
            add { AddHandler(CloseMenuEvent, value); }
            remove { RemoveHandler(CloseMenuEvent, value); }
        }

        #region methods

        private OpenMenuEventArgs RaisePreviewOpenMenuEvent()
        {
            OpenMenuEventArgs args = new OpenMenuEventArgs()
            {
                RoutedEvent = MenuButton.OpenMenuEvent,
                ItemsSource = ItemsSource
            };

            RaiseEvent(args);
            return args;
        }

        private void RaisePreviewCloseMenuEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs(CloseMenuEvent);
            RaiseEvent(args);
        }

        #endregion methods

        #region events handlers

        /// <summary>
        /// The menu follows Checked and Unchecked rather than OnClick, so setting IsChecked from
        /// code or automation also opens or closes it.
        /// </summary>
        public MenuButton()
        {
            Checked += MenuButton_Checked;
            Unchecked += MenuButton_Unchecked;

            //Default value of MenuPlacement is "Right"
            MenuPlacement = PlacementMode.Right;
        }

        /// <summary>
        /// Set the button as check and raise preview event, if event is not handled, use the default
        ///  selected items.
        /// </summary>
        private void MenuButton_Checked(object sender, RoutedEventArgs e)
        {
            // Example: if no handler marks OpenMenu handled, the menu shows this button's
            // ItemsSource even when a handler changed args.ItemsSource.
            OpenMenuEventArgs args = RaisePreviewOpenMenuEvent();
            if (args.Handled)
            {
                Menu.ItemsSource = args.ItemsSource;
            }
            else
            {
                Menu.ItemsSource = ItemsSource;
            }

            Menu.IsOpen = true;
        }

        private void MenuButton_Unchecked(object sender, RoutedEventArgs e)
        {
            Menu.IsOpen = false;
        }

        /// <summary>
        /// Order matters: unchecking first lets MenuButton_Unchecked reach the still-present menu,
        /// whereas clearing the menu first would make that handler build a new one. Setting IsOpen
        /// to false on the already closed menu does not raise Closed again.
        /// </summary>
        private void Menu_Closed(object sender, RoutedEventArgs e)
        {
            IsChecked = false;
            RaisePreviewCloseMenuEvent();
            Menu.Closed -= Menu_Closed;
            Menu = null;
        }

        private void Menu_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter closes the menu, which through Menu_Closed also unchecks the button.
            if (e.Key == Key.Enter)
            {
                Menu.IsOpen = false;
            }
        }

        #endregion events handlers
    }
}
