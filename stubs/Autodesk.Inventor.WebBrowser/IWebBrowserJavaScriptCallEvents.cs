// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): the handler of the commands and queries that page script sends to the host.
namespace Autodesk.Inventor.WebBrowser
{
    public interface IWebBrowserJavaScriptCallEvents
    {
        void OnCommandCall(string name, string jsonParameters);
        object OnQueryCall(string name, string jsonParameters);
        void OnNotifyCallback(string callbackName, string callbackId);
    }
}
