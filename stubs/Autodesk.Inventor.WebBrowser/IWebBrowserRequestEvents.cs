// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): the browser's requests for credentials and new windows.
namespace Autodesk.Inventor.WebBrowser
{
    public interface IWebBrowserRequestEvents
    {
        bool GetAuthCredentials(IWebBrowser browser, string originUrl, bool isProxy, string host, int port,
            string realm, string scheme, IAuthCallback callback);

        bool OnBeforePopup(string targetUrl, string targetFrameName, bool userGesture, WindowOpenDisposition targetDisposition);
    }
}
