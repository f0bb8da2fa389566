// Stand-in for the CAD host's API: the events of a document's browser panes (a node's label edited by the user).
namespace Inventor
{
    public class BrowserPanesEventsObject : BrowserPanesEvents
    {
        public event BrowserPanesEventsSink_OnBrowserNodeLabelEditEventHandler OnBrowserNodeLabelEdit;

        public void BrowserNodeLabelEdit(object definition, string newLabel) =>
            OnBrowserNodeLabelEdit?.Invoke(definition, newLabel, EventTimingEnum.kAfter, new NameValueMapObject(), out _);
    }
}
