// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): the handler of a browser's loading state.
namespace Autodesk.Inventor.WebBrowser
{
    public interface IWebBrowserLoadingEvents
    {
        void OnLoadingStateChanged(IWebBrowser browser, bool canGoBack, bool canGoForward, bool isLoading);
        void OnLoadError(IWebBrowser browser, string errorCode, string errorText, string failedUrl);
    }
}
