// Stand-in for the ribbon control library: the library's shared objects (application menu, quick access toolbar, InfoCenter, tooltip settings) and events.
using System;
using System.Windows.Input;
using System.Windows.Interop;
using Autodesk.Internal.InfoCenter;
using Autodesk.Internal.Windows;
using Autodesk.Windows.ToolBars;

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        /// <summary>Raised when the user adds a ribbon item to a quick access toolbar.</summary>
        public static event EventHandler<RibbonItemAddedToQuickAccessToolBarEventArgs> ItemAddedToQuickAccessToolBar;

        /// <summary>Raised when an item was executed.</summary>
        public static event EventHandler<RibbonItemExecutedEventArgs> ItemExecuted;

        public static ApplicationMenu ApplicationMenu { get; } = new ApplicationMenu();

        public static QuickAccessToolBarSource QuickAccessToolBar { get; set; } = new QuickAccessToolBarSource();

        public static QuickAccessToolBarLocation QuickAccessToolBarLocation { get; set; }

        public static ToolTipSettings ToolTipSettings { get; } = new ToolTipSettings();

        /// <summary>Runs an item that is executed outside a ribbon (set by the host's ribbon code).</summary>
        public static ICommand CommandHandler { get; set; }

        /// <summary>The host's main window.</summary>
        public static IntPtr ApplicationWindow { get; set; }

        /// <summary>InfoCenter's help button; there is none until InfoCenter is created.</summary>
        public static RibbonMenuButton HelpButton { get; private set; }

        // The WPF objects are kept as objects, so that the class names no WPF type in its fields and loads under mono.
    private static object s_infoCenterToolBar;
    private static object s_infoCenterToolBarHost;

    public static InfoToolbar InfoCenterToolBar => (InfoToolbar)s_infoCenterToolBar;

        public static PaletteMgr InfoCenterPaletteManager { get; private set; }

        /// <summary>The window that hosts the InfoCenter toolbar (a WPF host window, which does not exist where WPF is missing).</summary>
        public static HwndSource InfoCenterToolBarHost => (HwndSource)s_infoCenterToolBarHost;

        public static void CreateInfoCenter(IntPtr parent, ICommunicationCenterConnector connector, bool showSearch)
        {
            CreateHelpOnlyInfoCenter(parent);
            InfoCenterPaletteManager = new PaletteMgr();
        }

        public static void CreateHelpOnlyInfoCenter(IntPtr parent)
        {
            HelpButton = new RibbonMenuButton { Id = "ID_INFOCENTER_HELP" };
            var toolbar = new InfoToolbar();
            toolbar.Source.Items.Add(HelpButton);
            var host = new HwndSource(new HwndSourceParameters("InfoCenter") { ParentWindow = parent });
            host.RootVisual = toolbar;
            s_infoCenterToolBar = toolbar;
            s_infoCenterToolBarHost = host;
        }

        /// <summary>The window of the communication center's panel of that size; the stand-in has none.</summary>
        public static IntPtr GetInfoClicHWnd(double width, double height)
        {
            return IntPtr.Zero;
        }

        internal static void OnItemAddedToQuickAccessToolBar(object sender, RibbonItemAddedToQuickAccessToolBarEventArgs args)
        {
            ItemAddedToQuickAccessToolBar?.Invoke(sender, args);
        }

        /// <summary>Reports an executed item, as a click on a ribbon, toolbar or menu item does.</summary>
        public static void OnItemExecuted(object sender, RibbonItemExecutedEventArgs args)
        {
            ItemExecuted?.Invoke(sender, args);
        }
    }
}
