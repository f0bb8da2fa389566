// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): a browser as its event handlers are handed it.
namespace Autodesk.Inventor.WebBrowser
{
    public interface IWebBrowser
    {
    }
}
