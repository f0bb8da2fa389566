/*
 * Hosts the Codeblocks web app in an Inventor dockable window, with one shared instance reached
 * through Instance. Showing the view creates the panel and builds an embedded browser inside a WPF
 * HwndSource. It registers the host objects the page calls into, then loads a panel URL that
 * carries the document type, language, theme and font. Loading pumps Inventor's message loop until
 * a load-state callback reports the page loaded. A failed load of that panel URL swaps the panel's
 * child for a second browser showing a local error page. Theme or font changes rebuild the
 * browser, saving the current rule first and loading it back afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Autodesk.Inventor.WebBrowser;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Codeblocks.Resources;
using Autodesk.iLogic.Codeblocks.Server;
using AddinNETFramework.Web;
using Newtonsoft.Json;

namespace Autodesk.iLogic.Codeblocks.Client
{
    /// <summary>
    /// One object serves as text, load-handler and loading-event sink, so both browser controls it
    /// creates report back here.
    /// </summary>
    public class CodeblocksWebView : IDisposable, IWebBrowserTextEvents, ILoadHandlerEvents, IWebBrowserLoadingEvents
    {
        /// <summary>
        /// Created lazily by Instance and cleared by Dispose, so the next Instance access after
        /// Dispose builds a fresh view.
        /// </summary>
        static CodeblocksWebView _instance;

        List<string> _trace = new List<string>();

        private global::Inventor.DockableWindows _dockableWindows;

        private global::Inventor.DockableWindow _codeBlocksPanel;

        /// <summary>
        /// Created on demand by GetHostObject with a back-reference to this view; Refresh and the
        /// load-error handlers reach it directly through this field.
        /// </summary>
        private CodeblocksHostObject _hostObject = null;
        private OtherHostObject _otherHostObject = null;

        /// <summary>
        /// _invBrowser shows the panel URL. _invBrowserErrorPage is built on the first load error
        /// and reused for later ones.
        /// </summary>
        InvWebBrowserUserControl _invBrowser;
        InvWebBrowserUserControl _invBrowserErrorPage;

        public CodeblocksWebView()
        {
            // All four URL fields start from the same app URL. BuildPanelUrl only chooses between
            // ProdURL and StagingURL, so that choice does not change the base address.
            GeneralURL = iLogicAddInConnector.GetAppUrl();
            DebugURL = GeneralURL;
            StagingURL = GeneralURL;
            ProdURL = GeneralURL;
            // The starting theme is captured here so the ActiveTheme setter can tell a real change
            // and refresh only then.
            _ActiveTheme = ThemeState.IsDarkTheme ? global::Inventor.ApplicationFrameColorTypeEnum.kDarkUIAppFrameColorType : global::Inventor.ApplicationFrameColorTypeEnum.kLightUIAppFrameColorType;
        }

        public static CodeblocksWebView Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CodeblocksWebView();
                }
                return _instance;
            }
        }

        public static bool HasInstance { get { return _instance != null; } }

        /// <summary>
        /// Drops the panel reference, clears the host object and the shared instance, disposes both
        /// browsers and discards any action still waiting for the panel UI.
        /// </summary>
        public void Dispose()
        {
            _codeBlocksPanel = null;

            if (_hostObject != null)
            {
                _hostObject.Clear();
            }
            _hostObject = null;

            // From here HasInstance is false, and the next Instance access constructs a new view.
            _instance = null;

            if (_invBrowser != null)
                _invBrowser.Dispose();
            _invBrowser = null;

            if (_invBrowserErrorPage != null)
                _invBrowserErrorPage.Dispose();
            _invBrowserErrorPage = null;

            if (_PendingTask != null)
            {
                _PendingTask = null;
            }

            GC.SuppressFinalize(this);
        }

        ~CodeblocksWebView()
        {
            Dispose();
        }

        internal bool PanelUIReadyToExecute
        {
            get { return _PanelUIReadyToExecute; }
            // Only transitions matter. Going from false to true flushes the waiting action, and
            // assigning true again does nothing.
            set
            {
                if (_PanelUIReadyToExecute != value)
                {
                    _PanelUIReadyToExecute = value;
                    if (_PanelUIReadyToExecute)
                    {
                        _TriggerPendingTask();
                    }
                }
            }
        }

        /// <summary>
        /// Queues the action on the current thread's dispatcher instead of running it inside the
        /// setter, and clears the field at once so the action runs at most once.
        /// </summary>
        void _TriggerPendingTask()
        {
            if (_PendingTask != null)
            {
                Dispatcher.CurrentDispatcher.InvokeAsync(_PendingTask);
                _PendingTask = null;
            }
        }

        /// <summary>
        /// Runs the action immediately when the UI is ready. Otherwise it stores the action,
        /// replacing any earlier one, so only the latest waiting action runs once
        /// PanelUIReadyToExecute turns true.
        /// </summary>
        internal void ExecuteWhenPanelUIReady(Action action)
        {
            if (_PanelUIReadyToExecute)
            {
                action();
            }
            else
            {
                _PendingTask = action;
            }
        }

        private bool _PanelUIReadyToExecute;

        private Action _PendingTask;

        global::Inventor.ApplicationFrameColorTypeEnum _ActiveTheme;
        System.Drawing.Font _ActiveFont = CommonFormProperties.CommonWindowFont;

        /// <summary>
        /// Builds the main browser only when a host object exists, then attaches it to the panel
        /// and loads the panel URL. It needs _codeBlocksPanel set, because ShowCodeblocksPanel adds
        /// the browser window to it. Any exception is shown to the user instead of being rethrown.
        /// </summary>
        public void CreateFrame()
        {
            try
            {
                if (GetHostObject() != null)
                {
                    _invBrowser = new InvWebBrowserUserControl()
                    {
                        EnableContextMenu = false,
                        WebBrowserImplementation = EWebBrowserImplementationType.eWebBrowserImplementationType_Default
                    };

                    _invBrowser.RegisterLoadHandler(this);
                    _invBrowser.RegisterLoadingEventsHandler(this);
                    _invBrowser.RegisterTextEventsHandler(this);

                    // The HwndSource gives the browser a native window handle, which the dockable
                    // window adopts through AddChild.
                    var hwndSourceParameters = new HwndSourceParameters("WebBrowser")
                    {
                        ParentWindow = NativeMethods.GetDesktopWindow(),
                        WindowStyle = (int)NativeMethods.WindowStyles.WS_VISIBLE |
                                (int)NativeMethods.WindowStyles.WS_CHILD |
                                (int)NativeMethods.WindowStyles.WS_TABSTOP
                    };

                    _invBrowser.HwndSource = new HwndSource(hwndSourceParameters);

                    _invBrowser.HwndSource.SizeToContent = System.Windows.SizeToContent.Manual;

                    _invBrowser.Initialize();
                    // An empty load comes first; the real panel URL is loaded by LoadCodeblocksUrl
                    // after the panel holds the browser window.
                    _invBrowser.Load(String.Empty);

                    ShowCodeblocksPanel();

                    LoadCodeblocksUrl();
                }
            }
            catch (Exception e)
            {
                iLogicAddInConnector.ShowErrorMessage(e);
            }
        }

        public InvWebBrowserUserControl WebBrowser
        {
            get
            {
                return _invBrowser;
            }
        }

        void Trace(string msg)
        {
            _trace.Add(msg);
        }

        /// <summary>
        /// When the constructor throws, the error is shown, null is returned and the next call
        /// tries again. Callers such as CreateFrame and ShowErrorPage check for null.
        /// </summary>
        public CodeblocksHostObject GetHostObject()
        {
            try
            {
                if (_hostObject == null)
                {
                    _hostObject = new CodeblocksHostObject(this);
                }
            }
            catch (Exception e)
            {
                iLogicAddInConnector.ShowErrorMessage(e);
            }
            return _hostObject;
        }

        /// <summary>
        /// Lazily built for the Inventor application and handed to the page by LoadUrl under the
        /// name OtherHostObject.
        /// </summary>
        public OtherHostObject GetOtherHostObject()
        {
            try
            {
                if (_otherHostObject == null)
                {
                    _otherHostObject = new OtherHostObject(iLogicAddInConnector.Application);
                }
            }
            catch (Exception e)
            {
                iLogicAddInConnector.ShowErrorMessage(e);
            }
            return _otherHostObject;
        }

        /// <summary>
        /// Internal name passed with the client ID to DockableWindows.Add when the panel is
        /// created.
        /// </summary>
        public const string InternalName = "CodeblocksInvBrowserView";

        private readonly string GeneralURL;

        private readonly string DebugURL;

        private readonly string StagingURL;

        private readonly string ProdURL;

        /// <summary>
        /// Creates the dockable window once. When the Application is null the panel stays null, no
        /// browser is built and a later ShowCodeblocksWebView tries again.
        /// </summary>
        void CreateCodeblocksWebView()
        {
            try
            {
                if (_codeBlocksPanel == null)
                {
                    var clientID = iLogicAddInConnector.ClientIdString;

                    var title = ResourceStrings.DockableWindowTitleNoRule;

                    var app = iLogicAddInConnector.Application;
                    if (app != null)
                    {
                        _dockableWindows = app.UserInterfaceManager.DockableWindows;

                        _codeBlocksPanel = _dockableWindows.Add(clientID, InternalName, title);
                    }

                    if (_codeBlocksPanel != null)
                    {
                        CreateFrame();

                        // The unscaled minimum is 300 wide by 500 high; DPI.Scale adjusts both
                        // before they are applied.
                        double height = 500.0;
                        double width = 300.0;
                        DPI.Scale(ref height, ref width);

                        _codeBlocksPanel.SetMinimumSize((int)width, (int)height);

                        // A layout the user has customized is kept; only an uncustomized panel is
                        // set floating and given a width.
                        if (!_codeBlocksPanel.IsCustomized)
                        {
                            _codeBlocksPanel.DockingState = global::Inventor.DockingStateEnum.kFloat;
                            double _height = height;
                            double _width = 0.0;
                            DPI.Scale(ref _height, ref _width);
                            _codeBlocksPanel.Width = (int)_height;
                        }

                        _codeBlocksPanel.ShowTitleBar = false;
                        _codeBlocksPanel.ShowVisibilityCheckBox = false;
                    }
                }
            }
            catch (Exception e)
            {
                iLogicAddInConnector.ShowErrorMessage(e);
            }
        }

        /// <summary>
        /// Clears the CodeblocksHostObject registration with null and lets the host object register
        /// its own browser callback. It then exposes OtherHostObject to the page, with every
        /// registration made before SimpleLoadUrl navigates.
        /// </summary>
        void LoadUrl()
        {
            _invBrowser.RegisterDynamicHostObject("CodeblocksHostObject", null);

            GetHostObject().RegisterWebBrowserCallback();

            _invBrowser.RegisterLoadHandler(this);
            _invBrowser.RegisterDynamicHostObject("OtherHostObject", GetOtherHostObject());

            SimpleLoadUrl();
        }

        /// <summary>
        /// Notifies the host object of navigation, resets _isLoaded and loads the URL. It then
        /// waits a bounded time and returns whether or not the page has finished loading.
        /// </summary>
        internal void SimpleLoadUrl()
        {
            _hostObject?.OnWebAppNavigating();

            _isLoaded = false;
            string url = BuildPanelUrl();
            _invBrowser.Load(url);

            // At most 100 rounds of DoEvents plus a 20 ms sleep, about two seconds of sleeping in
            // all. DoEvents processes pending messages so OnLoadingStateChanged can set _isLoaded
            // while this loop waits.
            for (int i = 0; i < 100; i++)
            {
                iLogicAddInConnector.Application.UserInterfaceManager.DoEvents();
                if (_isLoaded)
                {
                    System.Diagnostics.Trace.WriteLine($"Page loaded at iteration: {i}.");
                    break;
                }
                System.Threading.Thread.Sleep(20);
            }
        }

        public void LoadCodeblocksUrl()
        {
            if (_invBrowser != null)
            {
                LoadUrl();
            }
        }

        /// <summary>
        /// Clear removes any earlier child, such as the error page window, before the main browser
        /// window is added.
        /// </summary>
        void ShowCodeblocksPanel()
        {
            _codeBlocksPanel.Clear();
            _codeBlocksPanel.AddChild(_invBrowser.HwndSource.Handle);
        }

        public void CloseDockableWindow()
        {
            if (_codeBlocksPanel != null && _codeBlocksPanel.Visible)
            {
                _codeBlocksPanel.Visible = false;
            }
        }

        /// <summary>
        /// The error browser is built on the first call only, with WS_CLIPSIBLINGS instead of
        /// WS_TABSTOP and with only the load handler registered. Every call loads the error URL and
        /// replaces the panel child with it. The main browser stays alive, and CreateFrame, through
        /// ShowCodeblocksPanel, puts it back.
        /// </summary>
        void ShowErrorPage(string error)
        {
            var host = GetHostObject();
            if (host != null && _invBrowserErrorPage == null)
            {
                _invBrowserErrorPage = new InvWebBrowserUserControl()
                {
                    EnableContextMenu = false,
                    WebBrowserImplementation = EWebBrowserImplementationType.eWebBrowserImplementationType_Default
                };

                var hwndSourceParameters = new HwndSourceParameters("WebBrowser")
                {
                    ParentWindow = NativeMethods.GetDesktopWindow(),
                    WindowStyle = (int)NativeMethods.WindowStyles.WS_VISIBLE |
                                            (int)NativeMethods.WindowStyles.WS_CHILD |
                                            (int)NativeMethods.WindowStyles.WS_CLIPSIBLINGS
                };

                _invBrowserErrorPage.HwndSource = new HwndSource(hwndSourceParameters);
                _invBrowserErrorPage.HwndSource.SizeToContent = SizeToContent.Manual;

                _invBrowserErrorPage.RegisterDynamicHostObject("CodeblocksHostObject", null);
                host.RegisterWebBrowserCallback();

                _invBrowserErrorPage.RegisterLoadHandler(this);
            }

            _invBrowserErrorPage.Load(BuildErrorPageUrl(error));

            _codeBlocksPanel.Clear();
            _codeBlocksPanel.AddChild(_invBrowserErrorPage.HwndSource.Handle);
        }

        /// <summary>
        /// Does nothing until the panel exists and expects _hostObject to be set. The old browser
        /// is disposed and a new one is built by CreateFrame, so the rebuilt URL picks up the
        /// current theme and font, and the current rule is loaded into the web app again.
        /// </summary>
        public void Refresh()
        {
            if (_codeBlocksPanel != null)
            {
                if (_hostObject.CurrentRule != null)
                {
                    // Make sure to save the currently displayed rule before refreshing.
                    _hostObject.CurrentRuleCache.EnsureSaved();
                }
                _invBrowser.Dispose();
                _invBrowser = null;
                CreateFrame();
                _codeBlocksPanel.AddChild(_invBrowser.HwndSource.Handle);

                LoadCodeblocksUrl();
                if (_hostObject.CurrentRule != null)
                {
                    _hostObject.LoadRuleInWebApp();
                }
            }
        }

        /// <summary>
        /// The first call creates the panel; later calls only make a hidden panel visible again. If
        /// creation leaves the panel null, the next call retries it.
        /// </summary>
        public void ShowCodeblocksWebView()
        {
            try
            {
                if (_codeBlocksPanel == null)
                {
                    CreateCodeblocksWebView();
                    if (_codeBlocksPanel != null)
                    {
                        _codeBlocksPanel.Visible = true;
                    }
                }
                else if (!_codeBlocksPanel.Visible)
                {
                    _codeBlocksPanel.Visible = true;
                }
            }
            catch (Exception e)
            {
                iLogicAddInConnector.ShowErrorMessage(e);
            }
        }

        /// <summary>
        /// Hiding keeps the panel and browser alive, so ShowCodeblocksWebView only has to set
        /// Visible again.
        /// </summary>
        public void HideCodeblocksWebView()
        {
            try
            {
                if (_codeBlocksPanel != null)
                {
                    _codeBlocksPanel.Visible = false;
                }
            }
            catch (Exception e)
            {
                iLogicAddInConnector.ShowErrorMessage(e);
            }
        }

        public bool IsInventorPanelVisible()
        {
            return (_codeBlocksPanel != null) ? _codeBlocksPanel.Visible : false;
        }

        /// <summary>
        /// A null or empty name restores the no-rule title. Ampersands are doubled, the Windows
        /// convention for a literal ampersand in a caption, so "A&amp;B" is shown as A&amp;B.
        /// </summary>
        public void SetRuleNameInPanel(string ruleName)
        {
            if (_codeBlocksPanel != null)
            {
                var newTitle = string.IsNullOrEmpty(ruleName) ? ResourceStrings.DockableWindowTitleNoRule : string.Format(ResourceStrings.DockableWindowTitleWithRule, ruleName.Replace("&", "&&"));
                _codeBlocksPanel.Caption = newTitle;
            }
        }

        /// <summary>
        /// Compares references to tell whether the given dockable window is this panel.
        /// </summary>
        public bool IsPanelWindow(global::Inventor.DockableWindow docWin)
        {
            return _codeBlocksPanel == docWin;
        }

        public global::Inventor.ApplicationFrameColorTypeEnum ActiveTheme
        {
            get
            {
                return _ActiveTheme;
            }
            // Only an actual change triggers Refresh, which rebuilds the browser and reloads the
            // page.
            set
            {
                if (value != _ActiveTheme)
                {
                    _ActiveTheme = value;
                    Refresh();
                }
            }
        }

        public System.Drawing.Font ActiveFont
        {
            get
            {
                return _ActiveFont;
            }
            // Object.Equals tolerates null and uses Font's value comparison, so assigning an equal
            // font does not rebuild the browser.
            set
            {
                if (!System.Object.Equals(_ActiveFont, value))
                {
                    _ActiveFont = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Acts only while the panel exists and is visible; the width ends where it started.
        /// </summary>
        public void UpdateCodeblocksDockableWindow()
        {
            if (_codeBlocksPanel != null && _codeBlocksPanel.Visible)
            {
                // Sending a width change to Inventor will trigger a repositioning of the Window, making the size correspond to the size in the WebApp.
                _codeBlocksPanel.Width++;
                _codeBlocksPanel.Width--;
            }
        }

        /// <summary>
        /// Set false by SimpleLoadUrl before each navigation and set true by OnLoadingStateChanged
        /// once loading stops.
        /// </summary>
        bool _isLoaded;

        #region IWebBrowserLoadingEvents
        public void OnLoadingStateChange(InvWebBrowserUserControl browserUserControl, InvLoadingStateChangedEventArgs loadingStateChangedArgs)
        {
        }

        public void OnFrameLoadStart(InvWebBrowserUserControl browserUserControl, InvFrameLoadStartEventArgs frameLoadStartArgs)
        {
        }

        /// <summary>
        /// Any status outside 200–299 for the panel URL resets the host's initial-load state and
        /// shows the error page. For example, 404 passes "404" as the error, while 504, 522, 524
        /// and 599 pass "TimeOut". Frames with another path or query are ignored.
        /// </summary>
        public void OnFrameLoadEnd(InvWebBrowserUserControl browserControl, InvFrameLoadEndEventArgs frameLoadEndArgs)
        {
            if (frameLoadEndArgs.HttpStatusCode < 200 || frameLoadEndArgs.HttpStatusCode > 299)
            {
                if (IsTargetPanelUrl(frameLoadEndArgs.Url))
                {
                    string error = frameLoadEndArgs.HttpStatusCode.ToString();
                    switch (frameLoadEndArgs.HttpStatusCode)
                    {
                        case 504: // Gateway Timeout
                        case 522: // Connection Timed Out
                        case 524: // Timeout
                        case 599: // Network Connect Timeout Error
                            error = "TimeOut";
                            break;
                    }
                    _hostObject?.ResetInitialLoad();
                    ShowErrorPage(error);
                }
            }
        }

        /// <summary>
        /// Aborted loads are ignored. Every other error resets the host's initial-load state, but
        /// only a failure of the panel URL shows the error page. Timeouts map to "TimeOut", name
        /// resolution and disconnection map to "InternetDisconnected", and any other code passes
        /// its ToString text.
        /// </summary>
        public void OnLoadError(InvWebBrowserUserControl browserControl, InvLoadErrorEventArgs loadErrorArgs)
        {
            if(loadErrorArgs.ErrorCode == ErrorCodes.ERR_ABORTED)
            {
                return; // Canceled / aborted.
            }
            _hostObject?.ResetInitialLoad();
            if (IsTargetPanelUrl(loadErrorArgs.FailedUrl))
            {
                string error = loadErrorArgs.ErrorCode.ToString();
                switch (loadErrorArgs.ErrorCode)
                {
                    case ErrorCodes.ERR_TIMED_OUT:
                    case ErrorCodes.ERR_CONNECTION_TIMED_OUT:
                    case ErrorCodes.ERR_CACHE_LOCK_TIMEOUT:
                    case ErrorCodes.ERR_DNS_TIMED_OUT:
                        error = "TimeOut";
                        break;
                    case ErrorCodes.ERR_NAME_NOT_RESOLVED:
                    case ErrorCodes.ERR_INTERNET_DISCONNECTED:
                        error = "InternetDisconnected";
                        break;
                }
                ShowErrorPage(error);
            }
        }
        #endregion

        /// <summary>
        /// Compares only path and query, without regard to case, so scheme and host are ignored.
        /// Because the query holds docType, language, theme and font, a panel URL built with other
        /// values does not match. Null or empty gives false, and a string that is not an absolute
        /// URI makes the Uri constructor throw.
        /// </summary>
        bool IsTargetPanelUrl(string url)
        {

            if(string.IsNullOrEmpty(url))
                return false;

            var targetUri = new Uri(BuildPanelUrl());
            var incomingUri = new Uri(url);
            return targetUri.PathAndQuery.Equals(incomingUri.PathAndQuery, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Builds a local file path under Inventor's program data folder with the query appended
        /// directly. For example, the error "TimeOut" gives ...\Shared
        /// Views\Error.html?scheme=light&amp;err=TimeOut, followed by &amp;lang= and the language
        /// code when one is set.
        /// </summary>
        string BuildErrorPageUrl(string error)
        {

            string errorPage = Path.Combine(ServerUtil.GetInventorProgramDataPath(), "Shared Views", "Error.html");
            errorPage += "?scheme=light"; // Error page not dependent of theme, so use default one.
            errorPage += "&err=" + error;
            if (!string.IsNullOrEmpty(iLogicAddInConnector.Application.LanguageCode)) // Use language set on Inventor Locale tab to have same language as with builtin Inventor pages.
                errorPage += "&lang=" + iLogicAddInConnector.Application.LanguageCode;
            return errorPage;
        }

        /// <summary>
        /// Picks the staging base only when the host reports staging, then appends parameters
        /// unencoded. An assembly with a dark theme and a size 9 font gives
        /// base?docType=2&amp;lang=&lt;code&gt;&amp;theme=dark&amp;fontFamily=&lt;family&gt;&amp;fontSize=9.
        /// The theme comes from ThemeState rather than _ActiveTheme.
        /// </summary>
        string BuildPanelUrl()
        {
            var host = GetHostObject();
            string url = ProdURL;
            if (host?.IsStaging() == true)
            {
                url = StagingURL;
            }

            // Stays 0 without a current document; otherwise it takes the DocumentUtils flags, for
            // example 65 for a sheet metal part.
            int docType = 0;
            if (host.CurrentDocument != null)
            {
                docType = DocumentUtils.ExtendedDocumentType(host.CurrentDocument);
            }

            url += $"?docType={docType}";

            string language = iLogicAddInConnector.Application.LanguageCode;

            // A non-empty environment variable takes precedence over Inventor's language code;
            // when both are empty, the lang parameter is left out.
            string translationLanguage = Environment.GetEnvironmentVariable("_ILOGIC_CODEBLOCKS_LANGUAGE");
            if (!string.IsNullOrEmpty(translationLanguage))
                language = translationLanguage;

            if (!string.IsNullOrEmpty(language))
                url += "&lang=" + language;

            string themeID = "light";
            if (ThemeState.IsDarkTheme)
            {
                themeID = "dark";
            }
            url += "&theme=" + themeID;

            url += "&fontFamily=" + _ActiveFont.FontFamily.Name + "&fontSize=" + _ActiveFont.Size.ToString();
            return url;
        }
        #region IWebBrowserTextEvents
        public void OnBrowserTitleChanged(string newTitle)
        {
            System.Diagnostics.Trace.WriteLine("OnBrowserTitleChanged: " + newTitle);
        }

        public void OnBrowserAddressChanged(string newAddress)
        {
        }

        public void OnWindowStatusChanged(string newStatus)
        {
        }
        #endregion

        #region ILoadHandlerEvents
        /// <summary>
        /// Both browsers register this handler, so a finished load of either one, including the
        /// error page, sets _isLoaded.
        /// </summary>
        public void OnLoadingStateChanged(IWebBrowser browser,
                           bool canGoBack, bool canGoForward,
                           bool isLoading)
        {
            if (!isLoading)
            {
                _isLoaded = true;
            }
        }

        /// <summary>
        /// This string-based overload is empty; load errors are acted on in the typed OnLoadError
        /// above.
        /// </summary>
        public void OnLoadError(IWebBrowser browser,
                      string errorCode, string errorText, string failedUrl)
        {
        }
        #endregion
    }
}
