/*
 * Manages the docked Shared Views panel inside Inventor and the WebView2 browser it hosts, through
 * one lazily created instance. ShowCollaborationWebView creates the dockable window on first use,
 * and CreateFrame builds the browser and attaches it. LoadUrl then registers the host object and
 * load handler before loading a panel URL built from theme and language. Load failures for that
 * URL switch the panel to a separate local error-page browser. Uploads are started and cancelled
 * by calling JavaScript functions in the page, and one action can wait until PanelUIReadyToExecute
 * turns true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Inventor;
using DockableWindow = Inventor.DockableWindow;
using DockableWindows = Inventor.DockableWindows;
using SharedViews.Properties;
using Autodesk.Inventor.WebBrowser;
using AddinNETFramework.Web;
using Autodesk.InventorAddins.Common;
using Autodesk.InventorAddins;
using Application = System.Windows.Application;

namespace SharedViews
{
    public class SharedViewsWebView : IDisposable, ILoadHandlerEvents
    {
        private static SharedViewsWebView? _instance;
        private DockableWindows? _dockableWindows;
        private DockableWindow? _collaborationPanel;

        private SharedViewsHostObject? _hostObject;
        private InvWebBrowserUserControl? _invBrowser;
        private InvWebBrowserUserControl? _invBrowserErrorPage;
        
        // only used for debug purpose
        private List<string> _trace = new List<string>();

        public static SharedViewsWebView? Instance
        {
            get 
            {
                // Created on first access, and again after Dispose clears _instance; no locking is
                // done.
                if (_instance == null)
                {
                    _instance = new SharedViewsWebView();
                }
                return _instance;
            }
        }

        public const string InternalName = "SharedViewsInvBrowserView";

        #region url
        private const string DebugURL = "https://panel-dev.example";
        private const string StagingURL = "https://panel-staging.example";
        private const string ProdURL = "https://panel.example";
        #endregion

        #region Release

        public void Dispose()
        {
            _collaborationPanel = null;

            // The host object is cleared before its reference is dropped, then both browser
            // controls are disposed.
            if (_hostObject is not null)
            {
                _hostObject.Clear();
            }
            _hostObject = null;

            _instance = null;
            _invBrowser?.Dispose();
            _invBrowser = null;
            _invBrowserErrorPage?.Dispose();
            _invBrowserErrorPage = null;

            if (_PendingTask != null) 
            {
                _PendingTask = null;
            }

            GC.SuppressFinalize(this);
        }

        ~SharedViewsWebView()
        {
            Dispose();
        }

        #endregion

        #region Pending Task
        private bool _PanelUIReadyToExecute = false;
        internal bool PanelUIReadyToExecute 
        {
            get
            {
                return _PanelUIReadyToExecute;
            }
            set
            {
                // Only a change from false to true dispatches the pending task; setting true
                // again, or setting false, runs nothing.
                if(_PanelUIReadyToExecute != value)
                {
                    _PanelUIReadyToExecute = value;
                    if (_PanelUIReadyToExecute)
                    {
                        _TriggerPendingTask();
                    }
                }
            }
        }

        private void _TriggerPendingTask()
        {
            if (_PendingTask != null)
            {
                // InvokeAsync queues the action on the calling thread's dispatcher, so it runs
                // after this setter returns rather than inside it; the slot is cleared so the
                // action runs only once.
                Dispatcher.CurrentDispatcher.InvokeAsync(_PendingTask);
                _PendingTask = null;
            }
        }

        /// <summary>
        /// Execute the action once the UI is ready.
        /// In the situation that the UI is already ready, the action will be executed immediately.
        /// Otherwise, the it will trigger the pending task action only once when the UI is ready.
        /// </summary>
        /// <param name="action">The action to be executed</param>
        internal void ExecuteWhenPanelUIReady(Action action)
        {
            // When the UI is already ready, the action runs synchronously on the caller's thread.
            if (_PanelUIReadyToExecute)
            {
                action.Invoke();
                return;
            }

            // There is only one slot: a second call before the UI is ready replaces the earlier
            // action, which then never runs.
            _PendingTask = action;
        }

        private Action? _PendingTask;
        #endregion

        public void CreateFrame()
        {
            try 
            {

                // GetHostObject returns null only if its constructor failed, and then no browser
                // is made.
                if (GetHostObject() != null)
                {
                    // create a browser User control
                    _invBrowser = new InvWebBrowserUserControl();
                    _invBrowser.EnableContextMenu = false;
                    _invBrowser.WebBrowserImplementation = EWebBrowserImplementationType.WebView2;

                    HwndSourceParameters hwndSourceInitParam = new HwndSourceParameters("WebBrowser");
                    // Created under the desktop window and reparented into the dockable panel by
                    // ShowShareViewPanel.
                    hwndSourceInitParam.ParentWindow = NativeMethods.GetDesktopWindow();
                    hwndSourceInitParam.WindowStyle = NativeMethods.WindowStyles.WS_CHILD | NativeMethods.WindowStyles.WS_VISIBLE;//if this parameter is not 0, that means it's not a IE WebBrowser, which CEF browser needs.

                    _invBrowser.HwndSource = new HwndSource(hwndSourceInitParam);
                    //need to set root visual for HwndSource before initialize
                    _invBrowser.HwndSource.SizeToContent = SizeToContent.Manual;

                    _invBrowser.Initialize();

                    //we should do some loading here
                    _invBrowser.Load(string.Empty);

                    // ShowShareViewPanel needs _collaborationPanel set; both callers of
                    // CreateFrame invoke it only once the panel exists, and any exception is
                    // reported through ShowErrorMessage.
                    ShowShareViewPanel();
                    LoadShareViewUrl();

                }

            } catch(Exception ex) 
            { 
                SharedViewsAddInServer.Instance?.ShowErrorMessage(ex);
            }
        }

        public InvWebBrowserUserControl? WebBrowser 
        {
            get { return _invBrowser; }
        }

        private void Trace(string msg)
        {
            _trace.Add(msg);
        }

        #region Security
        public SharedViewsHostObject? GetHostObject()
        {
            try
            {
                if (_hostObject == null)
                {
                    _hostObject = new SharedViewsHostObject(this);
                }
            }
            catch (Exception ex) { SharedViewsAddInServer.Instance?.ShowErrorMessage(ex); }
            
            return _hostObject;
        }
        #endregion

        #region Upload
        internal bool StartUpload(SVxUploadingSession session, string filePath)
        {
            try
            {
                string fileName = Path.GetFileName(filePath);

                FileInfo fileInfo = new FileInfo(filePath);
                // FileInfo.Length throws for a missing file; that and any other failure is shown
                // to the user and reported as false.
                long fileSize = fileInfo.Length;
                string fileDirectoryUrl = fileInfo.DirectoryName;

                return _UploadFileToSimpleShare(session, fileName, fileSize, fileDirectoryUrl);

            }
            catch (Exception ex)
            {
                SharedViewsAddInServer.Instance.ShowErrorMessage(ex);
                return false;
            }
        }

        internal bool CancelUpload(SVxUploadingSession session)
        {
            // The id comes from Guid format "N" and holds only hex digits, so it is embedded
            // without escaping.
            string js = $"window.cancelUpload('{session.Id}')";
            return _invBrowser.ExecuteJavaScriptAsync(js);
        }

        private bool _UploadFileToSimpleShare(SVxUploadingSession session, string fileName, long fileSize, string fileDirectoryUrl)
        {
            // Combines the file's folder and name into an Inventor custom-scheme URL through the
            // browser control, for the page to use.
            string filePath = _invBrowser.BuildCustomSchemeURL(ECustomScheme.Inventor, fileName, fileDirectoryUrl);
            
            // Each string argument goes through _EscapeJs so a quote in a name cannot end the
            // single-quoted literal; fileSize is a number and needs none.
            string js = $"startUpload('{session.Id}', '{_EscapeJs(fileName)}', '{_EscapeJs(session.DisplayName)}', '{fileSize}', '{_EscapeJs(filePath)}')";

            session.FileSize = fileSize;
            // These session fields are set before the script is queued; FileDirectory is also the
            // folder the session deletes when it is disposed.
            session.FileDirectory = fileDirectoryUrl;
            session.CollaborationFileName = fileName;

            return _invBrowser.ExecuteJavaScriptAsync(js);
        }

        private static string _EscapeJs(string? value)
        {
            return value == null ? string.Empty : JavaScriptEncoder.Default.Encode(value);
        }
        #endregion
        #region Control the Inventor Shared Views Panel
        private void CreateCollaborationWebView()
        {
            try
            {
                // Runs only while no panel exists, so the dockable window is added at most once
                // per instance.
                if (_collaborationPanel == null && SharedViewsAddInServer.Instance != null)
                {
                    string id = SharedViewsAddInServer.Instance.AddInClsidString;
                    string title = SharedViews.Properties.Resources.SharedViews;
                    var invApp = SharedViewsAddInServer.Instance.InventorApplication;
                    if (invApp != null)
                    {
                        _dockableWindows = invApp.UserInterfaceManager.DockableWindows;
                        _collaborationPanel = _dockableWindows.Add(id, InternalName, title);
                    }

                    if (_collaborationPanel != null)
                    {
                        // Builds the browser now that _collaborationPanel is set, which
                        // ShowShareViewPanel inside CreateFrame requires.
                        CreateFrame();
                        // set up the collaboration dockable window properties
                        Double size = 360;//by default, web2 browser panel set 360 height
                        Double sizeOut = 0;
                        // The 360 value is passed by reference to DPI.Scale, and the adjusted
                        // value sets the minimum height.
                        DPI.Scale(ref size, ref sizeOut);
                        _collaborationPanel.SetMinimumSize(-1, (int)size);

                        // Default docking and width apply only while the user has not customized
                        // the panel, so a saved layout is kept.
                        if (_collaborationPanel.IsCustomized == false)
                        {
                            _collaborationPanel.DockingState = DockingStateEnum.kDockRight;

                            Double width = 360;//by default, web2 browser panel set 360 width
                            Double widthOut = 0;
                            DPI.Scale(ref width, ref widthOut);
                            _collaborationPanel.Width = (int)width;
                        }

                        _collaborationPanel.DisabledDockingStates =
                            DockingStateEnum.kDockBottom | DockingStateEnum.kDockLeft;
                        _collaborationPanel.ShowTitleBar = false;
                        _collaborationPanel.ShowVisibilityCheckBox = false;
                    }
                }
            }
            catch (Exception ex) { SharedViewsAddInServer.Instance?.ShowErrorMessage(ex); }
        }
        #endregion

        #region URL

        private void LoadUrl()
        {
            // The host object, its callback and this load handler are registered before Load, so
            // they are in place when the panel page loads and its results reach OnFrameLoadEnd and
            // OnLoadError.
            _invBrowser.RegisterDynamicHostObject("SharedViewHostObject", null);
            GetHostObject().RegisterWebBrowserCallback();

            //register page event
            _invBrowser.RegisterLoadHandler(this);

            // A stub script from resources is executed ahead of the navigation.
            string js = Resources.SharedViewHostObjectStub;
            _invBrowser.ExecuteJavaScriptAsync(js);

            string path = BuildPanelUrl();
            _invBrowser.Load(path);
        }

        #endregion



        public void LoadShareViewUrl()
        {
            if (_invBrowser == null)
            {
                return;
            }
            LoadUrl();
        }

        public void ShowShareViewPanel()
        {
            // Replaces whatever child the panel holds, such as the error page, with the main
            // browser window.
            _collaborationPanel.Clear();
            _collaborationPanel.AddChild(_invBrowser.HwndSource.Handle);
        }

        private void ShowErrorPage(string error)
        {
            var hostObject = GetHostObject();
            // The error-page browser is created once and reused; later calls only load a new error
            // URL into it.
            if (hostObject!= null && _invBrowserErrorPage == null)
            {
                // create a browser User control for error page and initialize it when the panel created
                _invBrowserErrorPage = new InvWebBrowserUserControl();
                _invBrowserErrorPage.EnableContextMenu = false;
                _invBrowserErrorPage.WebBrowserImplementation = EWebBrowserImplementationType.WebView2;

                HwndSourceParameters hwndSourceInitParam = new HwndSourceParameters("WebBrowser");
                hwndSourceInitParam.ParentWindow = NativeMethods.GetDesktopWindow();
                hwndSourceInitParam.WindowStyle = NativeMethods.WindowStyles.WS_CHILD | NativeMethods.WindowStyles.WS_VISIBLE | NativeMethods.WindowStyles.WS_CLIPSIBLINGS;//if this parameter is not 0, that means it's not a IE WebBrowser, which CEF browser needs.

                _invBrowserErrorPage.HwndSource = new HwndSource(hwndSourceInitParam);
                //need to set root visual for HwndSource before initialize
                _invBrowserErrorPage.HwndSource.SizeToContent = SizeToContent.Manual;

                _invBrowserErrorPage.Initialize();

                _invBrowserErrorPage.RegisterDynamicHostObject("SharedViewHostObject", null);
                hostObject.RegisterWebBrowserCallback();
                // Its load events also pass through OnFrameLoadEnd and OnLoadError, where
                // IsTargetPanelUrl keeps the local error page from triggering another error page.
                _invBrowserErrorPage.RegisterLoadHandler(this);
            }

            if (_invBrowserErrorPage == null)
            {
                return;
            }

            _invBrowserErrorPage.Load(BuildErrorPageUrl(error));

            // The panel shows the error browser in place of the main one until Refresh or
            // CreateFrame attaches the main browser again.
            _collaborationPanel.Clear();
            _collaborationPanel.AddChild(_invBrowserErrorPage.HwndSource.Handle);
        }

        public void Refresh()
        {
            if (_collaborationPanel != null) 
            {
                // The old browser is disposed before a new one is built, attached and pointed at
                // the panel URL; the error-page browser is kept.
                _invBrowser?.Dispose();
                _invBrowser = null;

                // CreateFrame attaches the new browser to the panel and loads the panel URL.
                CreateFrame();
            }
        }
        public void ShowCollaborationWebView()
        {
            try
            {
                // The first call creates and shows the panel; later calls only make a hidden panel
                // visible.
                if (_collaborationPanel == null)
                {
                    CreateCollaborationWebView();
                    if (_collaborationPanel != null) 
                    {
                        _collaborationPanel.Visible = true;
                    }
                }
                else if (!_collaborationPanel.Visible)
                {
                    _collaborationPanel.Visible = true;
                }
            }
            catch (Exception ex) 
            {
                SharedViewsAddInServer.Instance?.ShowErrorMessage(ex);
            }
        }
        public void HideCollaborationWebView()
        {
            try
            {
                if (_collaborationPanel != null)
                {
                    _collaborationPanel.Visible = false;
                }
            }
            catch (Exception ex) 
            {
                SharedViewsAddInServer.Instance?.ShowErrorMessage(ex);
            }
        }

        public bool IsInventorPanelVisible()
        {
            return _collaborationPanel != null && _collaborationPanel.Visible;
        }

        public bool IsPanelWindow(DockableWindow docWin)
        {
            return _collaborationPanel == docWin;
        }
        public void UpdateSharedViewsDockableWindow()
        {
            if (_collaborationPanel != null && _collaborationPanel.Visible)
            {
                // just add one pixel
                _collaborationPanel.Width++;

                // resize it back
                _collaborationPanel.Width--;

            }
        }
        #region ILoadHandlerEvents
        public void OnLoadingStateChange(InvWebBrowserUserControl browserUserControl, InvLoadingStateChangedEventArgs loadingStateChangedArgs)
        {
        }

        public void OnFrameLoadStart(InvWebBrowserUserControl browserUserControl, InvFrameLoadStartEventArgs frameLoadStartArgs)
        {
        }

        public void OnFrameLoadEnd(InvWebBrowserUserControl browserControl, InvFrameLoadEndEventArgs frameLoadEndArgs)
        {
            // Any status outside 200 to 299 on the panel URL replaces the panel with the error
            // page; e.g. 404 passes "404", while 504, 522, 524 and 599 all pass "TimeOut".
            if (frameLoadEndArgs.HttpStatusCode < 200 || frameLoadEndArgs.HttpStatusCode > 299)
            {
                if (IsTargetPanelUrl(frameLoadEndArgs.Url))
                {
                    string error = ((int)frameLoadEndArgs.HttpStatusCode).ToString();
                    switch ((int)frameLoadEndArgs.HttpStatusCode)
                    {
                        case 504: // gateway timeout
                        case 522:
                        case 524:
                        case 599:
                            error = "TimeOut";
                            break;
                    }
                     
                    ShowErrorPage(error);
                }
            }
        }

        public void OnLoadError(InvWebBrowserUserControl browserControl, InvLoadErrorEventArgs loadErrorArgs)
        {
            if (IsTargetPanelUrl(loadErrorArgs.FailedUrl))
            {
                // ignore invalid cancel
                if (loadErrorArgs.ErrorCode == ErrorCodes.NET_ERROR_ABORTED)
                {
                    // Aborted loads leave the current page as it is.
                    return;
                }

                // Codes without a mapping pass their ToString text; timeouts and UNKNOWN become
                // "TimeOut", and a lost connection or failed name lookup becomes
                // "InternetDisconnected".
                string error = loadErrorArgs.ErrorCode.ToString();
                switch (loadErrorArgs.ErrorCode)
                {
                    case ErrorCodes.UNKNOWN:
                    case ErrorCodes.NET_ERROR_TIMED_OUT:
                    case ErrorCodes.NET_ERROR_CONNECTION_TIMED_OUT:
                    case ErrorCodes.TIMED_OUT:
                        error = "TimeOut";
                        break;
                    case ErrorCodes.NET_ERROR_INTERNET_DISCONNECTED:
                    case ErrorCodes.NET_ERROR_NAME_NOT_RESOLVED:
                        error = "InternetDisconnected";
                        break;
                }

                ShowErrorPage(error);
            }
        }

        private bool IsTargetPanelUrl(string url)
        {
            // Only path and query are compared, ignoring case, so scheme and host play no part;
            // the panel URL is rebuilt on every call, and a string that is not an absolute URI
            // makes the Uri constructor throw.
            Uri uri = new Uri(BuildPanelUrl());
            Uri uriEvent = new Uri(url);
            return uri.PathAndQuery.Equals(uriEvent.PathAndQuery, StringComparison.OrdinalIgnoreCase);
        }

        private string BuildErrorPageUrl(string error)
        {
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            // Points at a local Error.html under the common application data folder for the
            // running Inventor version; e.g. error "TimeOut" with a language code yields
            // ...Error.html?scheme=light&err=TimeOut&lang=<code>.
            path += "/Autodesk/Inventor " + SharedViewsAddInServer.Instance.GetInventorVersion() + "/Shared Views/Error.html";
            path += "?scheme=light";
            path += "&err=" + error;
            if (!string.IsNullOrEmpty(SharedViewsAddInServer.Instance.InventorApplication.LanguageCode))
            {
                string lang = SharedViewsAddInServer.Instance.InventorApplication.LanguageCode;
                path += "&lang=" + lang;
            }
            return path;
        }
        #endregion

        private string BuildPanelUrl()
        {
            var hostObject = GetHostObject();
            // Production is the default; the staging base is used only when the host object
            // reports staging.
            string baseUrl = ProdURL;
            if(hostObject?.IsStaging() == true) 
            {
                baseUrl = StagingURL;
            }
            if (!string.IsNullOrEmpty(SharedViewsAddInServer.Instance.InventorApplication.LanguageCode))
            {
                string lang = SharedViewsAddInServer.Instance.InventorApplication.LanguageCode;
                baseUrl += "?lang=" + lang;
            }
            
            string theme = "light";
            if (SharedViewsAddInServer.Instance.ActiveTheme == (int)ThemeCategoryEnum.kAmericanDarkBlue)
            {
                // Only kAmericanDarkBlue maps to dark-blue; every other theme uses light.
                theme = "dark-blue";
            }
            
            // The first query parameter needs "?" and later ones need "&", so the separator for
            // scheme depends on whether lang was added: ?lang=<code>&scheme=light with a language
            // code, ?scheme=light without one.
            if (string.IsNullOrEmpty(SharedViewsAddInServer.Instance.InventorApplication.LanguageCode))
            {
                baseUrl += "?scheme=" + theme;
            } else
            {
                baseUrl += "&scheme=" + theme;
            }
            Uri uri = new Uri(baseUrl);

            // add params for client to call
            string version = SharedViewsAddInServer.Instance.InventorApplication.SoftwareVersion.DisplayVersion;
            // product, version and uploadFileFromPanel are then added through AddQueryParameter on
            // top of the lang and scheme parameters.
            string path = uri.AddQueryParameter("product", "Inventor").AddQueryParameter("version", version).AddQueryParameter("uploadFileFromPanel","true").ToString();

            return path;
        }
    }
}
