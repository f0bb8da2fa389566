// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): the handler of a browser's title, address and status texts.
namespace Autodesk.Inventor.WebBrowser
{
    public interface IWebBrowserTextEvents
    {
        void OnBrowserTitleChanged(string newTitle);
        void OnBrowserAddressChanged(string newAddress);
        void OnWindowStatusChanged(string newStatus);
    }
}
