// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): the browser control. It renders
// nothing; it records in its journal what is loaded, registered and run, and keeps the registered host objects
// and handlers so that the host stand-in can play the page's part. A page on this machine (the loopback) is
// fetched, and its load handlers are told the HTTP status, or the error, and the end of the load.
namespace Autodesk.Inventor.WebBrowser
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Threading;

    public class InvWebBrowserUserControl : IWebBrowser, IDisposable
    {
        private readonly List<string> m_journal = new List<string>();
        private readonly Dictionary<string, object> m_hostObjects = new Dictionary<string, object>();
        private object m_hwndSource;
        private ILoadHandlerEvents m_loadHandler;
        private IWebBrowserLoadingEvents m_loadingHandler;

        public EWebBrowserImplementationType WebBrowserImplementation { get; set; }
        public bool EnableContextMenu { get; set; } = true;
        public bool IsNewWindowUsingOSDefaultBrowser { get; set; }
        public Dispatcher Dispatcher { get; } = Dispatcher.CurrentDispatcher;

        public System.Windows.Interop.HwndSource HwndSource
        {
            get { return (System.Windows.Interop.HwndSource)m_hwndSource; }
            set { m_hwndSource = value; }
        }

        public IReadOnlyDictionary<string, object> HostObjects => m_hostObjects;
        public IWebBrowserJavaScriptCallEvents CallHandler { get; private set; }
        public IWebBrowserRequestEvents RequestEventsHandler { get; private set; }

        public IReadOnlyList<string> Journal
        {
            get { lock (m_journal) { return m_journal.ToArray(); } }
        }

        public void Initialize()
        {
            Record("initialize " + WebBrowserImplementation);
        }

        public void InitializeSync()
        {
            Initialize();
        }

        public void RegisterDynamicHostObject(string name, object hostObject)
        {
            if (hostObject == null)
            {
                m_hostObjects.Remove(name);
                Record("unregister " + name);
                return;
            }
            m_hostObjects[name] = hostObject;
            Record("register " + name + " " + hostObject.GetType().FullName);
        }

        public void Load(string url)
        {
            Record("load " + url);
            // A URL that is not an absolute http or https loopback address is only recorded: no
            // request is made and neither handler hears of it, unlike a real browser, which loads
            // any address and reports its progress.
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || !uri.Scheme.StartsWith("http", StringComparison.Ordinal) || !uri.IsLoopback)
            {
                return;
            }
            try
            {
                var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(uri);
                request.Timeout = 5000;
                int status;
                try
                {
                    using (var response = (System.Net.HttpWebResponse)request.GetResponse())
                    {
                        status = (int)response.StatusCode;
                    }
                }
                catch (System.Net.WebException e) when (e.Response is System.Net.HttpWebResponse failed)
                {
                    status = (int)failed.StatusCode;
                }
                Record("loaded " + status + " " + url);
                m_loadHandler?.OnFrameLoadEnd(this, new InvFrameLoadEndEventArgs { Url = url, HttpStatusCode = status });
            }
            catch (System.Net.WebException e)
            {
                // Only a timeout gets its own code here; every other failure without an HTTP
                // response, such as an unresolved name, is reported as UNKNOWN.
                ErrorCodes code = e.Status == System.Net.WebExceptionStatus.Timeout ? ErrorCodes.ERR_TIMED_OUT : ErrorCodes.UNKNOWN;
                Record("load error " + code + " " + url);
                m_loadHandler?.OnLoadError(this, new InvLoadErrorEventArgs { FailedUrl = url, ErrorCode = code });
            }
            m_loadingHandler?.OnLoadingStateChanged(this, false, false, false);
        }

        public string BuildCustomSchemeURL(ECustomScheme scheme, string fileName, string folder)
        {
            return scheme.ToString().ToLowerInvariant() + "://" + (folder ?? "").Replace('\\', '/').TrimEnd('/') + "/" + fileName;
        }

        public void LoadCustomSchemeFile(string fileName, ECustomScheme scheme, string folder)
        {
            Load(BuildCustomSchemeURL(scheme, fileName, folder));
        }

        public bool ExecuteJavaScriptAsync(string script, params object[] args)
        {
            // The script is only written to the journal, never run, and true is returned whatever
            // it contains; a real browser runs it in the page.
            Record("run " + (args == null || args.Length == 0 ? script : script + "(" + string.Join(", ", args.Select(Literal)) + ")"));
            return true;
        }

        public void InvokeJavascriptCallback(string callbackId, params object[] args)
        {
            Record("callback " + callbackId + "(" + string.Join(", ", (args ?? new object[0]).Select(Literal)) + ")");
        }

        public void RegisterCallHandler(IWebBrowserJavaScriptCallEvents handler)
        {
            CallHandler = handler;
            Record("register call handler " + handler?.GetType().FullName);
        }

        public void RegisterRequestEventsHandler(IWebBrowserRequestEvents handler)
        {
            RequestEventsHandler = handler;
            Record("register request handler " + handler?.GetType().FullName);
        }

        public void RegisterLoadHandler(ILoadHandlerEvents handler)
        {
            m_loadHandler = handler;
            Record("register load handler " + handler?.GetType().FullName);
        }

        public void RegisterLoadingEventsHandler(IWebBrowserLoadingEvents handler)
        {
            m_loadingHandler = handler;
            Record("register loading handler " + handler?.GetType().FullName);
        }

        public void RegisterTextEventsHandler(IWebBrowserTextEvents handler)
        {
            // The handler is not kept, so title, address and status changes are never reported to
            // it.
            Record("register text handler " + handler?.GetType().FullName);
        }

        public void CreateUIAButtonInvokeEvent(string buttonId, string buttonName)
        {
            Record("uia button " + buttonId + " " + buttonName);
        }

        public void CreateUIAMenuItemInvokeEvent(string itemName)
        {
            Record("uia menu item " + itemName);
        }

        public void CreateUIARecentClickEvent(string docId)
        {
            Record("uia recent click " + docId);
        }

        public void CreateUIAContextMenuEvent(string docId)
        {
            Record("uia context menu " + docId);
        }

        public void Dispose()
        {
            m_hostObjects.Clear();
            Record("dispose");
        }

        private void Record(string line)
        {
            lock (m_journal)
            {
                m_journal.Add(line);
            }
        }

        private static string Literal(object value)
        {
            if (value is string text)
            {
                return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            }
            return value is bool flag ? (flag ? "true" : "false") : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
