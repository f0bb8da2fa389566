// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): a browser as the host drives it.
namespace Autodesk.Inventor.WebBrowser
{
    public interface IManagedWebBrowser
    {
        void Initialize();
        void Load(string url);
        void PushString(string id, string value);
        void RegisterCallHandler(IWebBrowserJavaScriptCallEvents handler);
        void RegisterRequestEventsHandler(IWebBrowserRequestEvents handler);
        bool ExecuteJavaScriptAsync(string script, params object[] args);
    }
}
