// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): the factory that the host asks for its browsers.
namespace Autodesk.Inventor.WebBrowser
{
    public interface IManagedWebBrowserFactory
    {
        IManagedWebBrowser CreateManagedWebBrowser();
    }
}
