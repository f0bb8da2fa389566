// Stand-in for the CAD host program: its handler of the start page's calls. It prints each command and query
// that reaches it with its id and arguments, opens the document that the page asks for, answers the session id
// and the product version, and declines credentials and pop-ups of its own.
namespace Host
{
    using System;
    using System.IO;
    using Autodesk.Inventor.WebBrowser;
    using Inventor;

    public class StartPageCalls : IWebBrowserJavaScriptCallEvents, IWebBrowserRequestEvents
    {
        private readonly Application m_application;
        private readonly TextWriter m_output;
        private readonly string m_sessionId = Guid.NewGuid().ToString();

        public StartPageCalls(Application application, TextWriter output)
        {
            m_application = application;
            m_output = output;
        }

        public void OnCommandCall(string name, string jsonParameters)
        {
            m_output.WriteLine("host command " + name + " " + jsonParameters);
            if (name == "LaunchUrlInDefaultBrowser")
            {
                m_output.WriteLine("host opens " + jsonParameters + " in the default browser (none runs here)");
            }
            if (name == "OpenDocument")
            {
                Document opened = m_application.Documents.Open(jsonParameters);
                m_output.WriteLine("opened " + opened.DisplayName + " (" + opened.DocumentType + ")");
            }
        }

        public object OnQueryCall(string name, string jsonParameters)
        {
            m_output.WriteLine("host query " + name + " " + jsonParameters);
            switch (name)
            {
                case "GetSessionId": return m_sessionId;
                case "GetProductInfo": return m_application.SoftwareVersion.DisplayVersion;
                default: return "";
            }
        }

        public void OnNotifyCallback(string callbackName, string callbackId)
        {
            m_output.WriteLine("host notified " + callbackName + " " + callbackId);
        }

        public bool GetAuthCredentials(IWebBrowser browser, string originUrl, bool isProxy, string host, int port,
            string realm, string scheme, IAuthCallback callback)
        {
            return false;
        }

        public bool OnBeforePopup(string targetUrl, string targetFrameName, bool userGesture, WindowOpenDisposition targetDisposition)
        {
            return false;
        }
    }
}
