// Stand-in for the host's managed web browser wrapper (a renderer, not rebuilt): where the page asks a new page to open.
namespace Autodesk.Inventor.WebBrowser
{
    public enum WindowOpenDisposition
    {
        CurrentTab,
        SwitchToTab,
        NewForegroundTab,
        NewBackgroundTab,
        NewPopup,
        NewWindow,
        SaveToDisk
    }
}
