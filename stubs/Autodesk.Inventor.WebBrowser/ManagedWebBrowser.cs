// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): the base of a host-driven browser around one browser control.
namespace Autodesk.Inventor.WebBrowser
{
    public abstract class ManagedWebBrowser : IManagedWebBrowser
    {
        public InvWebBrowserUserControl Browser { get; protected set; }

        public abstract void Initialize();
        public abstract void Load(string url);
        public abstract void PushString(string id, string value);
        public abstract void RegisterCallHandler(IWebBrowserJavaScriptCallEvents handler);
        public abstract void RegisterRequestEventsHandler(IWebBrowserRequestEvents handler);

        public bool ExecuteJavaScriptAsync(string script, params object[] args)
        {
            return Browser != null && Browser.ExecuteJavaScriptAsync(script, args);
        }
    }
}
