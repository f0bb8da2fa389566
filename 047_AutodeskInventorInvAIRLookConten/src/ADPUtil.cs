using System;
using System.Text.RegularExpressions;
using System.Net;
using Autodesk.Windows;
using Autodesk.Internal.Windows;
using Autodesk.Inventor.InvAIRLookResources;
using System.Linq;

namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary> 
    /// Utility methods for ADP-related functionality
    /// </summary> 
    internal static class ADPUtil
    {
        #region Public Members

        #region Initialize
        /// <summary> 
        /// Recorder...Initialize the listeners for CIP and raising ADP 
        /// </summary> 
        public static void Initialize()
        {
            // The guard stops a second call from subscribing again, which would report every click
            // twice.
            if (!_Initialized)
            {
                ComponentManager.ItemExecuted += _ComponentManager_ItemExecuted;
                ComponentManager.ItemAddedToQuickAccessToolBar += _ComponentManager_ItemAddedToQuickAccessToolBar;
                _Initialized = true;
            }
        }
        #endregion Initialize

        #region Uninitialize
        /// <summary> 
        /// Recorder...Uninitialize the listeners for CIP and raising ADP 
        /// </summary> 
        public static void Uninitialize()
        {
            // Unsubscribes only what Initialize added, so Initialize can be called again
            // afterwards.
            if (_Initialized)
            {
                ComponentManager.ItemExecuted -= _ComponentManager_ItemExecuted;
                ComponentManager.ItemAddedToQuickAccessToolBar -= _ComponentManager_ItemAddedToQuickAccessToolBar;
                _Initialized = false;
            }
        }
        #endregion Uninitialize

        #region OnSearchCommandExecute

        /// <summary>
        /// Report CIP when AKN search command is executed from the search UI
        /// </summary>
        public static void OnSearchCommandExecute(string id)
        {
            // Raise CIP - AKNSearchUICommand
            ContentUtil.RibbonMessageHandler.RecordCIP_SearchCmdExecute(id);
        }

        #endregion OnSearchCommandExecute

        #region OnAppMenuButtonClick

        /// <summary>
        /// Report CIP when AppMenu Button is clicked
        /// </summary>
        public static void OnAppMenuButtonClick(RibbonCommandItem menuItem)
        {
            //Incase ApplictationMenu.MenuContent is null 
            if (ComponentManager.ApplicationMenu.MenuContent != null)
            {
                // IndexOf is -1 when menuItem is not a direct entry of MenuContent.Items, and that
                // -1 is still recorded.
                int clickOrder = ComponentManager.ApplicationMenu.MenuContent.Items.IndexOf(menuItem);
                ContentUtil.RibbonMessageHandler.RecordCIP_AppMenuCommandClick(clickOrder, menuItem.Id);
            }
        }
        #endregion OnAppMenuButtonClick

        #region OnAKNSearchHyperlinkClicked

        /// <summary>
        /// Report CIP when AKN Hyperlink is clicked
        /// </summary>
        public static void OnAKNSearchHyperlinkClicked(AKNItem itemClicked)
        {
            // Decode since itemClicked.Title is encoded as HtmlString
            // Strip off the <span></span> and report CIP for hyperlink title clicked
            string itemClickedTitle = WebUtility.HtmlDecode(Regex.Replace(itemClicked.Title, "<.*?>", string.Empty));
            // Tags are stripped before decoding. The non-greedy pattern removes each tag on its
            // own, so "<span>A &amp; B</span>" is reported as "A & B".
            ContentUtil.RibbonMessageHandler.RecordCIP_SearchHyperLinkClicked(itemClickedTitle);
        }

        #endregion OnAKNSearchHyperlinkClicked

        #region OnSetRibbonOrientation

        /// <summary>
        /// Report CIP when ribbon changes its position
        /// Note: only dock state 1 will trigger cip recording
        /// </summary>
        /// <param name="position">The ribbon position to report</param>
        /// <param name="dockState">Only dock state 1 is reported</param>
        public static void OnSetRibbonOrientation(int position, int dockState)
        {
            // Any other dock state records nothing.
            if (dockState == 1)
            {
                // Raise CIP - RibbonOrientation
                if (ContentUtil.RibbonMessageHandler != null)
                {
                    ContentUtil.RibbonMessageHandler.RecordCIP_RibbonOrientation(position);
                }
            }
        }
        #endregion OnSetRibbonOrientation

        #endregion Public Members

        #region private static void _ComponentManager_ItemExecuted
        //
        // ItemExecuted event handler
        // ContentUtil.RibbonMessageHandler - for CIP
        // ContentUtil.RibbonTerm - for commandterminated
        // 'args' can tell which interaction happened
        //
        private static void _ComponentManager_ItemExecuted(object sender, RibbonItemExecutedEventArgs args)
        {
            // Raise CIP event
            if (ContentUtil.RibbonMessageHandler != null)
            {
                if (args != null && args.Item != null)
                {
                    // A ribbon click is recorded only when tab, panel and panel source are all
                    // present. Clicks from other hosts fall through to the QAT branch or are not
                    // recorded.
                    if (args.ItemHost == RibbonItemHost.Ribbon && args.Panel != null && args.Panel.Source != null && args.Tab != null)
                    {
                        string commandId = args.Item.Id;
                        string panelId = args.Panel.Source.Id;
                        string tabId = args.Tab.Id;

                        if (tabId != null && panelId != null && commandId != null)
                        {
                            ContentUtil.RibbonMessageHandler.RecordCIP_RibbonButtonClick(tabId, panelId, commandId);
                        }
                    }
                    else if (args.ItemHost == RibbonItemHost.QAT)
                    {
                        // QAT ids are translated first, so the recorded id can differ from
                        // args.Item.Id.
                        string commandId = GlobalCommandHandler.TranslateCommandId(args.Item.Id);
                        int clickOrder = -1;

                        if (ComponentManager.QuickAccessToolBar != null && ComponentManager.QuickAccessToolBar.Items != null &&
                            ComponentManager.QuickAccessToolBar.Items.Count > 0)
                        {
                            // First check the command as the root item on QAT
                            clickOrder = ComponentManager.QuickAccessToolBar.Items.IndexOf(args.Item);
                            // An item that is not a root QAT entry may sit inside a split button.
                            // It then gets the split button's position, so every entry in that
                            // split shares one click order.
                            if (clickOrder == -1)
                            {
                                // Check split buttons
                                foreach (RibbonSplitButton splitButton in ComponentManager.QuickAccessToolBar.Items.OfType<RibbonSplitButton>())
                                {
                                    if (splitButton.Items != null && splitButton.Items.Contains(args.Item))
                                    {
                                        clickOrder = ComponentManager.QuickAccessToolBar.Items.IndexOf(splitButton);
                                        break;
                                    }
                                }
                            }
                        }

                        // Clicks whose QAT position cannot be found are not recorded.
                        if (commandId != null && clickOrder != -1)
                        {
                            ContentUtil.RibbonMessageHandler.RecordCIP_QATButtonClick(clickOrder, commandId);
                        }
                    }
                }
            }

            // Raise CommandTerminated event
            if (ContentUtil.RibbonTerm != null)
            {
                // This runs whether or not RibbonMessageHandler is set, because command context is
                // reported separately from CIP.
                RibbonCommandContext commandContext = _FindCommandContext(args.ItemHost, args.Item);
                string commandId = args.Item.Id;

                if (commandContext == RibbonCommandContext.QAT)
                {
                    // Need to be translated for Export 2.0 to work
                    // Note: this should not affect other QAT events.
                    commandId = GlobalCommandHandler.TranslateCommandId(commandId);
                }

                ContentUtil.RibbonTerm.CommandContext(commandId, commandContext);
            }
        }
        #endregion private static void _ComponentManager_ItemExecuted

        #region private _FindCommandContext
        //
        // ContentUtil.RibbonTerm
        // _FindCommandContext - get where the command comes from (which ribbon 'host')
        // this info is for CommandTerminated
        //
        private static RibbonCommandContext _FindCommandContext(RibbonItemHost host, RibbonItem item)
        {
            // Hosts not listed below count as Ribbon.
            RibbonCommandContext commandContext = RibbonCommandContext.Ribbon;
            switch (host)
            {
                case RibbonItemHost.AppFileBrowser:
                    commandContext = RibbonCommandContext.AppFileBrowser;
                    break;

                case RibbonItemHost.QAT:
                    // A QAT-hosted item that QATUtil does not list is treated as coming from the
                    // QAT customize menu.
                    commandContext = QATUtil.Contains(item) ? RibbonCommandContext.QAT : RibbonCommandContext.QATCustomizeMenu;
                    break;

                case RibbonItemHost.ControlMimicTextBoxMenu:
                case RibbonItemHost.ControlMimicContextMenu:
                    commandContext = RibbonCommandContext.Toolbar;
                    break;

                default:
                    commandContext = RibbonCommandContext.Ribbon;
                    break;
            }
            return commandContext;
        }
        #endregion private _FindCommandContext

        #region private static void _ComponentManager_ItemAddedToQuickAccessToolBar
        //
        //  ItemAddedToQuickAccessToolBar event handler 
        //  ContentUtil.RibbonMessageHandler - raising cip event
        //
        private static void _ComponentManager_ItemAddedToQuickAccessToolBar(object sender, RibbonItemAddedToQuickAccessToolBarEventArgs args)
        {
            if (ContentUtil.RibbonMessageHandler != null)
            {
                // The argument order here is commandId, panelId, tabId, the reverse of
                // RecordCIP_RibbonButtonClick.
                if (args != null && args.Item != null && args.Panel != null && args.Panel.Source != null && args.Tab != null)
                {
                    string commandId = args.Item.Id;
                    string panelId = args.Panel.Source.Id;
                    string tabId = args.Tab.Id;

                    if (tabId != null && panelId != null && commandId != null)
                    {
                        ContentUtil.RibbonMessageHandler.RecordCIP_AddButtonToQAT(commandId, panelId, tabId);
                    }
                }
            }
        }
        #endregion private static void _ComponentManager_ItemAddedToQuickAccessToolBar

        #region private flags
        // track whether initialized or not.
        private static bool _Initialized = false;
        #endregion private flags
    }
}
