// Stand-in for the CAD host's API: the events of a document's browser panes.
namespace Inventor
{
    public interface BrowserPanesEvents
    {
        event BrowserPanesEventsSink_OnBrowserNodeLabelEditEventHandler OnBrowserNodeLabelEdit;
    }
}
