/*
 * Sets up and tears down the InfoCenter area of the application frame and routes its events into
 * the ribbon command layer. Initialize creates either a help-only or a full InfoCenter and wires
 * handlers on the toolbar, help button and palette manager. It also decides whether the search
 * palette must be refreshed now and builds the help collection. Uninitialize removes the help,
 * drop-down, toolbar-click and assistant hookups again. The static flag set by Initialize makes
 * IsInfoCenterFocused report false in help-only mode, and the other public methods show balloons,
 * disable toolbar items under memory pressure, pass window handles through and save the palette
 * configuration on close.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Resources;
using Autodesk.Internal.InfoCenter;
using Autodesk.UIModel;
using Autodesk.Windows;
using InvIPC = Autodesk.Inventor.IPC;
namespace Autodesk.Inventor.InvAIRLookContent
{
    public static class InforCenterUtil
    {
        /// <summary>
        /// Set only by Initialize; while true, IsInfoCenterFocused returns false without querying
        /// the toolbar or the search box.
        /// </summary>
        static bool _ShowInforCenerHelpOnly = false;
        //This method is called before any ribbons are loaded, to allow proper initialization of the ribbon tooltips components. 
        public static void Initialize(IntPtr hParent, bool bShowInfoCenterHelpOnly, bool bIsDevelopment, bool bIsExchangeAppsEnabled)
        {
            _ShowInforCenerHelpOnly = bShowInfoCenterHelpOnly;
            // One connector instance serves the InfoCenter creation, the development tooltip, the
            // install-date lookup and the registry key used below.
            CommCtrConnector ccConnector = new CommCtrConnector();
            if (bShowInfoCenterHelpOnly)
            {
                ComponentManager.CreateHelpOnlyInfoCenter(hParent);
            }
            else
            {
                ComponentManager.CreateInfoCenter(hParent, ccConnector, true);
            }
            // Text typed into the InfoCenter toolbar goes to OnTextInput, which ends the running
            // command on Escape.
            ComponentManager.InfoCenterToolBar.TextInput += new TextCompositionEventHandler(OnTextInput);

            RibbonMenuButton helpButton = ComponentManager.HelpButton;
            if (helpButton != null)
            {
                helpButton.DropDownOpened += new EventHandler<EventArgs>(OnHelpDropDownOpened);
                if (bIsDevelopment)
                {
                    // In development builds the product name and version are added on a new line
                    // of the help button tooltip; a null tooltip leaves an empty first line.
                    helpButton.ToolTip = helpButton.ToolTip?.ToString() + "\n" + ccConnector.GetProductProfile().ProductNameVersion;
                }
            }
            InfoToolbar toolbar = ComponentManager.InfoCenterToolBar;
            if (toolbar != null)
            {
                toolbar.InfoToolbarControlClicked += new EventHandler<InfoToolbarItemEventArgs>(OnInfoToolbarControlClicked);
                //hide the exchange button when exchange apps are unavailable
                toolbar.IsExchangeButtonVisible = bIsExchangeAppsEnabled && !bShowInfoCenterHelpOnly;
                // Hooks the assistant button once; see _AssistantButtonHandler.
                _AssistantButtonHandler.Initialize(toolbar);
            }
            PaletteMgr infoCenterMgr = ComponentManager.InfoCenterPaletteManager;
            if (infoCenterMgr != null)
            {
                infoCenterMgr.HelpClicked += new EventHandler<HelpEventArgs>(OnHelpClicked);
                // Reads the polling frequency, writing Weekly into the configuration when no
                // IndexCheckOnlineTime registry value exists yet.
                PollingFrequency defaultIndex = UpdateDefalutIndexCheckOnlineTime(ccConnector, infoCenterMgr);
                DateTime lastTime = infoCenterMgr.Configuration.LastUpdateTime;
                bool hasInstallationDate = false;
                //if this is the first time, we cannot use last index time
                if (lastTime.Ticks == 0)
                {
                    // A zero LastUpdateTime means no update has been recorded, so elapsed time is
                    // measured from installation instead; the flag then selects the one-day span
                    // in the Startup and Every4Hours cases.
                    lastTime = ccConnector.GetInstallDate();
                    hasInstallationDate = true;
                }
                TimeSpan timeSpan = new TimeSpan(0);
                // Chooses how old the last update may be before the palette is re-initialized:
                // Startup one hour (one day when counted from installation), Every4Hours four
                // hours (one day from installation), Daily one day, Monthly 30 days, and Weekly or
                // any other value seven days.
                switch (defaultIndex)
                {
                    case PollingFrequency.Startup:
                        //if it is first time
                        if (hasInstallationDate)
                        {
                            timeSpan = timeSpan.Add(new TimeSpan(1, 0, 0, 0));
                        }
                        else
                        {
                            timeSpan = timeSpan = timeSpan.Add(new TimeSpan(1, 0, 0));
                        }
                        break;
                    case PollingFrequency.Every4Hours:
                        //if it is first time
                        if (hasInstallationDate)
                        {
                            timeSpan = timeSpan.Add(new TimeSpan(1, 0, 0, 0));
                        }
                        else
                        {
                            timeSpan = timeSpan.Add(new TimeSpan(4, 0, 0));
                        }
                        break;
                    case PollingFrequency.Daily:
                        timeSpan = timeSpan.Add(new TimeSpan(1, 0, 0, 0));
                        break;
                    case PollingFrequency.Monthly:
                        timeSpan = timeSpan.Add(new TimeSpan(30, 0, 0, 0));
                        break;
                    default:
                        timeSpan = timeSpan.Add(new TimeSpan(7, 0, 0, 0));
                        break;
                }
                //Initialize InfoCenter Palette at startup and every time the search index in updated
                if (System.DateTime.Now.Subtract(lastTime) > timeSpan)
                {
                    infoCenterMgr.Initialize();
                }
            }
            //build the collection of help files and link files relative to the AIR help system
            Inventor.Util.InvUtil.InitializeHelp();
        }

        public static void Uninitialize()
        {
            PaletteMgr infoCenterMgr = ComponentManager.InfoCenterPaletteManager;
            if (infoCenterMgr != null)
            {
                // A newly created delegate for the same static method compares equal to the one
                // added in Initialize, so -= removes that subscription.
                infoCenterMgr.HelpClicked -= new EventHandler<HelpEventArgs>(OnHelpClicked);
                infoCenterMgr.Dispose();
            }

            RibbonMenuButton helpButton = ComponentManager.HelpButton;
            if (helpButton != null)
            {
                helpButton.DropDownOpened -= new EventHandler<EventArgs>(OnHelpDropDownOpened);
            }

            InfoToolbar toolbar = ComponentManager.InfoCenterToolBar;
            if (toolbar != null)
            {
                _AssistantButtonHandler.Uninitialize(toolbar);
                toolbar.InfoToolbarControlClicked -= new EventHandler<InfoToolbarItemEventArgs>(OnInfoToolbarControlClicked);
            }
        }

        /// <summary>
        /// Acts only before the palette manager has been initialized: every toolbar item except the
        /// help button is then disabled when bLow is true and re-enabled when false. Once the
        /// manager is initialized, calls change nothing.
        /// </summary>
        public static void InventorLowOnMemory(bool bLow)
        {
            PaletteMgr infoCenterMgr = ComponentManager.InfoCenterPaletteManager;
            if (infoCenterMgr != null && !infoCenterMgr.Initialized)
            {
                InfoToolbar toolbar = ComponentManager.InfoCenterToolBar;
                if (toolbar != null)
                {
                    int count = toolbar.Source.Items.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (toolbar.Source.Items[i] != ComponentManager.HelpButton)
                        {
                            toolbar.Source.Items[i].IsEnabled = !bLow;
                        }
                    }
                }
            }
        }

        public static IntPtr GetInfoCenterHwnd()
        {
            return ComponentManager.InfoCenterToolBarHost.Handle;
        }

        public static IntPtr GetClicHwnd(int nWidth, int nHeight)
        {
            return ComponentManager.GetInfoClicHWnd((double)nWidth, (double)nHeight);
        }
        public static void SetAppWindow(IntPtr hAppWindow)
        {
            ComponentManager.ApplicationWindow = hAppWindow;
        }
        /// <summary>
        /// Wraps the native icon handle so task dialogs use it as their default window icon.
        /// </summary>
        public static void SetAppIcon(IntPtr hicon)
        {
            TaskDialog.DefaultWindowIcon = System.Drawing.Icon.FromHandle(hicon);
        }

        /// <summary>
        /// Reports whether the InfoCenter should keep keyboard focus: never in help-only mode;
        /// otherwise when the toolbar asks for it or, failing that, when the search text box is
        /// keeping keyboard focus.
        /// </summary>
        public static bool IsInfoCenterFocused()
        {
            if (_ShowInforCenerHelpOnly)
            {
                return false;
            }
            bool bKeepFocus = false;
            InfoToolbar toolbar = ComponentManager.InfoCenterToolBar;
            if (toolbar != null)
            {
                bKeepFocus = toolbar.KeepFocus;
            }
            if (!bKeepFocus)
            {
                AppFrameSearch cookieMonster = CommonPage.GetSearchTextBox();
                if (cookieMonster != null)
                {
                    bKeepFocus = cookieMonster.GetKeepingKeyboardFocus();
                }
            }
            return bKeepFocus;
        }

        /// <summary>
        /// Shows a balloon defined in Balloons.xaml: the entry named by the key supplies the
        /// content, and the entry named key plus Title supplies the title. For a key K the title
        /// comes from KTitle. A missing or non-TextBlock title gives an empty title, while missing
        /// or non-UIElement content shows nothing. The key is also the balloon identifier passed to
        /// ShowBalloon.
        /// </summary>
        public static void ShowBalloon(string strLocalBalloonKey)
        {
            PaletteMgr infoCenterMgr = ComponentManager.InfoCenterPaletteManager;
            if (infoCenterMgr != null)
            {
                //load localized resources
                ResourceDictionary balloonRes = Application.LoadComponent(
                    new Uri("/InvAIRLookContent;component/Resources/Balloon/Balloons.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                if (balloonRes != null)
                {
                    string strTitleKey = strLocalBalloonKey + "Title";
                    System.Windows.Controls.TextBlock titletxt = balloonRes[strTitleKey] as System.Windows.Controls.TextBlock;
                    string strTitle = "";
                    if (titletxt != null)
                    {
                        strTitle = titletxt.Text;
                    }
                    UIElement balloonContent = balloonRes[strLocalBalloonKey] as UIElement;
                    if (balloonContent != null)
                    {
                        infoCenterMgr.ShowBalloon(strLocalBalloonKey, "Inventor", strTitle, balloonContent);
                    }

                }
            }
        }

        /// <summary>
        /// Click handler for links built by ShowBalloonCustomizedByAPI; it passes the ribbon a
        /// count that identifies which link was clicked.
        /// </summary>
        static void OnHyperlinkClicked(object sender, RoutedEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            //find out which link balloon need placement
            //it requires a fixed structure - the
            //link should be the only one that is in another hyperlink
            LogicalDirection direction = LogicalDirection.Backward;
            Inline inline = link.Inlines.FirstInline;
            TextPointer tp;
            int linkPos = 0;
            // Walks backward from inside the clicked link and counts each Hyperlink start it
            // meets, so the clicked link and every earlier link in the same text add one; with
            // links A then B, A gets a smaller count than B.
            for (tp = inline.ContentStart; tp != null; tp = tp.GetNextContextPosition(direction))
            {
                if (TextPointerContext.ElementStart == tp.GetPointerContext(direction))
                {
                    if (tp.GetAdjacentElement(direction).GetType() == link.GetType())
                    {
                        linkPos++;
                    }
                }
            }
            //To place the balloon next to the link control
            ContentUtil.RibbonTerm.BalloonTipClicked(linkPos);
        }

        /// <summary>
        /// Builds a balloon from plain text in which link text is marked with &lt;Hyperlink&gt; and
        /// &lt;/Hyperlink&gt;. Each marked span becomes a Hyperlink handled by OnHyperlinkClicked.
        /// The title doubles as the balloon key, so balloons with the same title share a key.
        /// </summary>
        public static void ShowBalloonCustomizedByAPI(string strBalloonTitle, string strBalloonMessage)
        {
            PaletteMgr infoCenterMgr = ComponentManager.InfoCenterPaletteManager;
            if (infoCenterMgr != null)
            {
                string strTitle = strBalloonTitle;
                string strTitleKey = strTitle;
                System.Windows.Controls.TextBlock textBlock = new System.Windows.Controls.TextBlock();
                string strLinkT1 = "<Hyperlink>";
                string strLinkT2 = "</Hyperlink>";
                if (strBalloonMessage.IndexOf(strLinkT1) > -1)
                {
                    // Example: "Open <Hyperlink>Help</Hyperlink> now" splits into "Open " and
                    // "Help</Hyperlink> now"; the first has no closing tag and becomes a Run, and
                    // the second becomes a Hyperlink "Help" followed by the Run " now".
                    string[] sNodes = strBalloonMessage.Split(new string[] { strLinkT1 }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string strNode in sNodes)
                    {
                        int nEndPos = strNode.IndexOf(strLinkT2);
                        // A node with no closing tag, or one starting with it (empty link text),
                        // is shown whole as plain text.
                        if (nEndPos > 0)
                        {
                            Hyperlink link = new Hyperlink((new Run(strNode.Substring(0, nEndPos))));
                            textBlock.Inlines.Add(link);
                            link.Click += new RoutedEventHandler(OnHyperlinkClicked);
                            string strAfter = strNode.Substring(nEndPos + strLinkT2.Length);
                            if (strAfter.Length > 0)
                            {
                                Run after = new Run(strAfter);
                                textBlock.Inlines.Add(after);
                            }
                        }
                        else
                        {
                            Run run = new Run(strNode);
                            textBlock.Inlines.Add(run);
                        }
                    }
                }
                else
                {
                    Run run = new Run(strBalloonMessage);
                    textBlock.Inlines.Add(run);
                }
                // Wrapping lets long messages break across lines inside the balloon.
                textBlock.TextWrapping = TextWrapping.Wrap;
                System.Windows.Controls.StackPanel balloonContent = new System.Windows.Controls.StackPanel();
                balloonContent.Children.Add(textBlock);
                UIElement balloonTip = balloonContent;
                if (balloonTip != null)
                {
                    infoCenterMgr.ShowBalloon(strTitleKey, "Inventor", strTitle, balloonTip);
                }
            }
        }

        /// <summary>
        /// To notify the BalloonsDictionary the auto save file title
        /// The data key is "AutoSaveBalloonData"
        /// </summary>
        public static void SetAutoSaveDocument(string strDocTitle)
        {
            // Does nothing unless the module's balloon resources are a BalloonsDictionary holding
            // an AutoSaveBalloonData entry.
            ResourceDictionary resRef = Inventor.InvAIRLookContent.Module.BalloonResources;
            if (resRef != null)
            {
                BalloonsDictionary directResRef = resRef as BalloonsDictionary;
                if (directResRef != null)
                {
                    AutoSaveBalloonData autoSaveData = directResRef["AutoSaveBalloonData"] as AutoSaveBalloonData;
                    if (autoSaveData != null)
                    {
                        autoSaveData.AutoSaveFileName = strDocTitle;
                    }
                }
            }
        }

        /// <summary>
        /// Persists the palette configuration, including any polling frequency assigned during
        /// Initialize.
        /// </summary>
        public static void InventorClosing()
        {
            PaletteMgr infoCenterMgr = ComponentManager.InfoCenterPaletteManager;
            if (infoCenterMgr != null)
            {
                infoCenterMgr.Configuration.SaveToRegistry();
            }
        }
        #region Private Functions

        /// <summary>
        /// Decides the polling frequency that Initialize uses. If the IndexCheckOnlineTime value
        /// exists under the product's HKCU InfoCenter\General key, the configured frequency is
        /// kept; otherwise Weekly is written into the configuration and returned.
        /// </summary>
        private static PollingFrequency UpdateDefalutIndexCheckOnlineTime(CommCtrConnector mConnector, PaletteMgr pPaletteMgr)
        {

            string productHKCURootKey = "HKEY_CURRENT_USER\\" + mConnector.ProductRootKey + "\\InfoCenter\\General\\";
            object indexOnlineCheckTime = Microsoft.Win32.Registry.GetValue(productHKCURootKey, "IndexCheckOnlineTime", null);

            PollingFrequency defaultIndex = PollingFrequency.Weekly;
            if (indexOnlineCheckTime != null)
            {
                defaultIndex = pPaletteMgr.Configuration.PollingFrequency;
            }
            else
            {
                pPaletteMgr.Configuration.PollingFrequency = defaultIndex;
            }
            return defaultIndex;
        }

        #endregion //Private Functions

        // When a key input is a the hot key for command termination, this function terminate the 
        // currently active command executing.
        private static void OnTextInput(object sender, TextCompositionEventArgs args)
        {
            // Ignores null, already handled or empty input, so Text[0] below always exists.
            if (args == null || args.Handled || string.IsNullOrEmpty(args.Text))
                return;

            // Only the first character of the composed text is examined; when it maps to Escape,
            // the running ribbon command is ended.
            System.Windows.Input.Key key = System.Windows.Input.KeyInterop.KeyFromVirtualKey(args.Text[0]);
            if (System.Windows.Input.Key.Escape == key)
            {
                ContentUtil.RibbonTerm.TerminateActiveCommand();
            }
        }

        /// <summary>
        /// Runs each time the help menu opens, so the entries reflect the current ribbon and
        /// settings at that moment.
        /// </summary>
        private static void OnHelpDropDownOpened(object sender, EventArgs args)
        {
            RibbonMenuButton helpButton;
            if (args != null)
            {
                //update visibility state only when the data are initialized.
                helpButton = ComponentManager.HelpButton;
                if (helpButton?.Items != null)
                {
                    // Syncs vault help with whether the VaultHelp command is enabled; this is
                    // skipped when args is null or the menu has no items.
                    Inventor.Util.InvUtil.SetVaultHelp(ContentUtil.RibbonMessageHandler.IsCommandEnabled("VaultHelp"));
                }
            }

            // Doing this also for ZeroDoc as it was decided to turn off the ShowGettingStartedTab option, if set from DocumentButton, when switching to Zero Doc
            helpButton = ComponentManager.HelpButton;
            if (helpButton != null && helpButton.Items != null)
            {
                for (int i = 0; i < helpButton.Items.Count; i++)
                {
                    RibbonMenuItem helpPopup = helpButton.Items[i] as RibbonMenuItem;
                    if (helpPopup != null && helpPopup.Id == "AppShowGettingStartedCmd")
                    {
                        // On any ribbon other than ZeroDoc (compared ignoring case), the
                        // getting-started entry is shown and checked to match the current setting;
                        // on ZeroDoc it is hidden.
                        if (!string.Equals(CommonPage.Instance.RibbonName, "ZeroDoc", StringComparison.CurrentCultureIgnoreCase))
                        {
                            helpPopup.IsVisible = true;

                            if (ContentUtil.RibbonMessageHandler.GetShowGetStartedTab())
                            {
                                helpPopup.IsChecked = true;
                            }
                            else
                            {
                                helpPopup.IsChecked = false;
                            }
                        }
                        else
                        {
                            helpPopup.IsVisible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the SpecifyInfoCenterSettings topic is handled, by running the settings command;
        /// other topics and null args are ignored.
        /// </summary>
        private static void OnHelpClicked(object sender, HelpEventArgs args)
        {
            if (args == null)
            {
                return;
            }
            if (args.Topic == "SpecifyInfoCenterSettings")
            {
                ContentUtil.ExecuteInfoCenterCommand("AppHelpInfoCenterSettingsCmd");
            }
        }

        //Responses to the Infocenter Toolbar control clicks. A search
        //request is forwarded to the ribbon as an InfoCenter query.
        private static void OnInfoToolbarControlClicked(object sender, InfoToolbarItemEventArgs args)
        {
            if (args.ToolbarItem == InfoToolbarControls.Search)
            {
                ContentUtil.RibbonTerm.InfoCenterQuery(args.QueryText);
            }
        }

        //If the user presses the assistant button, we turn it off the 'new' indicator and execute the attached command.
        //The command will then take over and do it's work.
        class _AssistantButtonHandler : System.Windows.Input.ICommand
        {
            /// <summary>
            /// Single instance shared across calls; non-null means the assistant button is hooked,
            /// so Initialize and Uninitialize each act at most once per cycle.
            /// </summary>
            static _AssistantButtonHandler _assistantButtonHandler = null;

            public static void Initialize(InfoToolbar infoToolbar)
            {
                if (_assistantButtonHandler == null)
                {
                    _assistantButtonHandler = new _AssistantButtonHandler();
                    // The assistant button is taken by its fixed position in the toolbar items; it
                    // receives this handler as its command and a tooltip from the InfoCenter
                    // resources.
                    RibbonButton helpButton = infoToolbar.Items[15] as RibbonButton;
                    helpButton.CommandHandler = _assistantButtonHandler;
                    helpButton.ToolTip = Module.InfoCenterResources["AutodeskAssistantButtonToolTip"];
                }
            }

            public static void Uninitialize(InfoToolbar infoToolbar)
            {
                if (_assistantButtonHandler != null)
                {
                    // Clears what Initialize set on the same item, then resets the instance so a
                    // later Initialize can hook the button again.
                    RibbonButton helpButton = infoToolbar.Items[15] as RibbonButton;
                    helpButton.ToolTip = null;
                    helpButton.CommandHandler = null;
                    _assistantButtonHandler = null;
                }
            }

            private void _fire_CanExecuteChanged()
            {
                if (CanExecuteChanged != null)
                {
                    Func<object, bool> canExecute = CanExecute;
                    if (canExecute != null)
                    {
                        CanExecuteChanged(this, EventArgs.Empty);
                    }
                }
            }

            /// <summary>
            /// Always true, so this handler never disables the button.
            /// </summary>
            public bool CanExecute(object parameter)
            {
                return true;
            }
            //Member functions are public as per the interface completion- they are invoked automatically.
            public event EventHandler CanExecuteChanged;
            /// <summary>
            /// Runs the assistant command, then updates the ribbon's new-item highlighting for it.
            /// </summary>
            public void Execute(object parameter)
            {
                ContentUtil.ExecuteInfoCenterCommand("AppAutodeskAssistantCmd");
                InvAIRLookResources.InvFlowRibbonUtil.HighlightNewRibbonAutoHide("AppAutodeskAssistantCmd");
            }
        };
    }
    /// <summary>
    /// Supplies command images to the IPC command service: a URI built from the image file name
    /// when an image exists for the id, otherwise null.
    /// </summary>
    class InvCmdServiceProvider : IPC.IInvCmdService
    {
        #region IInvCmdService Members
        public Uri GetCmdImage(string cmdId, bool bLargeImage)
        {
            if (InvAIRLookResources.InvFlowRibbonUtil.IsImageAvailable(cmdId))
            {
                return new Uri(Inventor.InvAIRLookResources.InvFlowRibbonUtil.CommandImageFileName(cmdId, bLargeImage));
            }
            return null;
        }
        #endregion
    }
}
