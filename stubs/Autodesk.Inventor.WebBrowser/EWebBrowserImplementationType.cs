// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): the browser engine a control uses.
namespace Autodesk.Inventor.WebBrowser
{
    public enum EWebBrowserImplementationType
    {
        eWebBrowserImplementationType_Default,
        WebView2
    }
}
