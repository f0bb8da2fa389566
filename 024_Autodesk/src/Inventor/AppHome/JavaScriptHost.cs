/*
 * Exposes host-application operations to page script as a COM-visible object whose camelCase
 * methods the page calls. Most methods forward a fixed command or query id, with the script's
 * argument, to the IWebBrowserJavaScriptCallEvents handler. Some calls are marshaled synchronously
 * onto the dispatcher's thread and others run directly on the calling browser thread. Desktop
 * connector calls go straight to a DesktopConnectorServiceProvider owned by this host, so the push
 * and query forms share its cached state. The UI automation methods instead raise events on the
 * underlying browser control.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Inventor.WebBrowser;
using System.Windows.Threading;

namespace Autodesk.Inventor.AppHome
{
    /// <summary>
    /// Visible to COM so the browser control can expose its public methods to page script.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class JavaScriptHost
    {
        /// <summary>
        /// JSON null text, passed as the argument when script supplies none.
        /// </summary>
        private const string kJsonNull = "null ";
        // Declare a dispatcher so commands from the browser's thread can be passed to the API thread
        public System.Windows.Threading.Dispatcher Dispatcher { get; }
        // Declare a host to pass commands to the API
        private readonly IWebBrowserJavaScriptCallEvents m_inventorHost;
        // Declare the web browser to call user defined JavaScript
        private readonly IManagedWebBrowser m_webBrowser;
        // Declare the desktop connector service to get its data (Host Process id, token and Service URL)
        private readonly DesktopConnectorServiceProvider m_dcServiceProvider;

        // Host and dispatcher initialized in constructor
        public JavaScriptHost(IWebBrowserJavaScriptCallEvents inventorHost, IManagedWebBrowser webBrowser, Dispatcher iDispatcher)
        {
            m_inventorHost = inventorHost;
            m_webBrowser = webBrowser;
            Dispatcher = iDispatcher;
            m_dcServiceProvider = new DesktopConnectorServiceProvider();
        }

        public object CallEventsHandler { get; private set; }

        // Command with an argument (default parameter is the JSON null)
        // Command is called on the Dispatcher's thread (and synchronously)
        public void CommandMainThread(string id, string jsonArgs = kJsonNull)
        {
            // Without a dispatcher the command is dropped silently.
            if (Dispatcher == null)
                return;

            OnDispatcherThread(() => { m_inventorHost.OnCommandCall(id, jsonArgs); });
        }

        // Runs the call directly when already on the dispatcher's thread, else hands it over and waits
        // (mono's WindowsBase has no Dispatcher.Invoke(Action)).
        private void OnDispatcherThread(Action call)
        {
            // Send is the highest dispatcher priority, so the call runs ahead of queued work.
            // Invoke blocks the browser thread until the host has handled the call.
            if (Dispatcher.CheckAccess()) call(); else Dispatcher.Invoke(DispatcherPriority.Send, call);
        }

        // Command with an argument (default parameter is the JSON null)
        // Command is called directly
        public void CommandBrowserThread(string id, string jsonArgs = kJsonNull)
        {
            m_inventorHost.OnCommandCall(id, jsonArgs);
        }

        public void initializeDesktopConnectorService(bool bRefresh)
        {
            string dcServiceData = m_dcServiceProvider.InitializeDesktopConnectorService(bRefresh);
            // Runs on the calling thread; the result goes to the page's
            // DesktopConnectorServiceData function rather than being returned.
            m_webBrowser.ExecuteJavaScriptAsync("DesktopConnectorServiceData", dcServiceData);
        }

        public void initialize()
        {
            CommandMainThread("Initialize");
        }

        public void login()
        {
            CommandMainThread("Login");
        }

        public void showNewFileDialog()
        {
            CommandMainThread("ShowNewFileDialog");
        }

        public void createNewDocument(string jsonArgs)
        {
            CommandMainThread("CreateNewDocument", jsonArgs);
        }

	    public void showProjectDialogCommand()
        {
            CommandMainThread("ShowProjectDialogCommand");
        }

        public void tutorialGalleryCommand()
        {
            CommandMainThread("TutorialGalleryCommand");
        }

        public void showWhatsNewCommand()
        {
            CommandMainThread("ShowWhatIsNew");
        }

        public void showInventorHelpCommand(string jsonArgs)
        {
            CommandMainThread("ShowInventorHelp", jsonArgs);
        }
			
        public void showDesktopConnectorHelpCommand(string jsonArgs)
        {
            CommandMainThread("ShowDesktopConnectorHelp", jsonArgs);
        }

        public void launchAppStoreCommand()
        {
            CommandMainThread("LaunchAppStoreCmd");
        }

        public void openFromVault()
        {
            CommandMainThread("OpenFromVault");
        }

        public void openDocument(string file)
        {
            CommandMainThread("OpenDocument", file);
        }

        public void openDocumentWithOptions(string file)
        {
            CommandMainThread("OpenWithOptions", file);
        }

        public void openAssemblyDocumentWithExpressMode(string file)
        {
            CommandMainThread("OpenAssemblyWithExpressMode", file);
        }

        public void openFolderInInventor(string filePathLocation = kJsonNull)
        {
            CommandMainThread("OpenFolderInInventor", filePathLocation);
        }

        public void openFolderInExplorer(string filePathLocation)
        {
            CommandMainThread("OpenFolderInExplorer", filePathLocation);
        }

        public void iProperties(string file)
        {
            CommandMainThread("IPropertiesCmd", file);
        }

        public void refreshRecents()
        {
            CommandMainThread("RefreshRecents");
        }

        public void openDrawingDocumentInDeferMode(string file)
        {
            CommandMainThread("OpenDrawingInDeferMode", file);
        }

        public void removeFromRecent(string file)
        {
            CommandMainThread("RemoveFromMRU", file);
        }

        public void setUserData(string stringifiedJsonObject)
        {
            CommandMainThread("SetUserData", stringifiedJsonObject);
        }

        public void setSort(string sort)
        {
            CommandMainThread("SetSort", sort);
        }

        public void setPinned(string file, bool isPinned)
        {
            // Maps the flag to one of two commands, so the host handler receives only the file.
            if (isPinned)
            {
                CommandMainThread("AddPinnedFile", file);
            }
            else
                CommandMainThread("RemovePinnedFile", file);
        }

        public void cloudScopeIds()
        {
            CommandMainThread("CloudScopeIds");
        }

        public void addCloudScopeId(string jsonArgs)
        {
            CommandMainThread("AddCloudScopeId", jsonArgs);
        }

        public void setActiveProject(string projectFile)
        {
            CommandMainThread("SetActiveProject", projectFile);
        }

        public void showCantChangeActiveProject()
        {
            CommandMainThread("ShowCantChangeActiveProject");
        }

        public void sendAnalyticsPayload(string encodedPayload)
        {
            CommandMainThread("SendAnalyticsPayload", encodedPayload);
        }

        public void onKeyDown(string keyCode)
        {
            CommandMainThread("OnKeyDown", keyCode);
        }

        public void onClick(string btnId, string btnName)
        {
            // If the managed browser is not a ManagedWebBrowser, these automation events are
            // skipped without error.
            ManagedWebBrowser mwb = m_webBrowser as ManagedWebBrowser;
            mwb?.Browser.CreateUIAButtonInvokeEvent(btnId, btnName);
        }

        public void onMenuItemClick(string itemName)
        {
            ManagedWebBrowser mwb = m_webBrowser as ManagedWebBrowser;
            mwb?.Browser.CreateUIAMenuItemInvokeEvent(itemName);
        }

        public void onRecentClick(string docId)
        {
            ManagedWebBrowser mwb = m_webBrowser as ManagedWebBrowser;
            mwb?.Browser.CreateUIARecentClickEvent(docId);
        }


        public void onRecentRightClick(string docId)
        {
            ManagedWebBrowser mwb = m_webBrowser as ManagedWebBrowser;
            mwb?.Browser.CreateUIAContextMenuEvent(docId);
        }

        // Query with a single string argument
        // This function is called by the API on its UI thread (and synchronously) so that it can
        //  query other inventor objects
        public string QueryMainThread(string id, string jsonArgs = kJsonNull)
        {
            string br = string.Empty;

            // Returns an empty string when no dispatcher exists, which the page cannot tell apart
            // from an empty answer.
            if (Dispatcher == null)
                return br;

            // br is written inside the delegate, and because Invoke is synchronous it is set
            // before the return. The handler must return a non-null object, since its ToString
            // result is what is returned.
            OnDispatcherThread(() =>
            { 
                br = m_inventorHost.OnQueryCall(id, jsonArgs).ToString(); 
            });
            
            return br;
        }

        // Query with a single string argument
        // This function is called by the browser on its UI thread, which may not always be the API's
        // main thread.
        public string QueryBrowserThread(string id, string jsonArgs = kJsonNull)
        {
            // The handler must cope with being called off the dispatcher's thread for these ids,
            // and must return non-null.
            return m_inventorHost.OnQueryCall(id, jsonArgs).ToString();
        }
        
        public string getDefaultDrawingFileType()
        {
            // The default drawing type, cache and DWG checks use the browser-thread path, while
            // thumbnails, session id and product info go through the dispatcher.
            return QueryBrowserThread("GetDefaultDrawingFileType");
        }
        public string getDesktopConnectorServiceData(bool bRefresh = false)
        {
            // Synchronous counterpart of initializeDesktopConnectorService. With the default
            // false, cached data is returned when the last status was success.
            return m_dcServiceProvider.GetDesktopConnectorServiceData(bRefresh);
        }

        public string getThumbnail(string file)
        {
            return QueryMainThread("GetThumbnail", file);
        }

        public string refreshThumbnail(string file)
        {
            return QueryMainThread("RefreshThumbnail", file);
        }

        public string getSessionId()
        {
            return QueryMainThread("GetSessionId");
        }

        public bool isAnalyticsEnabled()
        {
            // Constant true; the host is never queried.
            return true; //Always assume that Node-Side resource Analytics is running
        }

        public string getProductInfo()
        {
            return QueryMainThread("GetProductInfo");
        }

        public string documentHasCache(string file)
        {
            return QueryBrowserThread("DocumentHasCache", file);
        }

        public string isInventorDwg(string file)
        {
            return QueryBrowserThread("IsInventorDwg", file);
        }
    }
}
