// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): the browser's general events (none of them is called by the parts).
namespace Autodesk.Inventor.WebBrowser
{
    public interface IWebBrowserEvents
    {
    }
}
