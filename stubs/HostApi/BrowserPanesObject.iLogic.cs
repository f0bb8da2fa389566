// Stand-in for the CAD host's API: the events of a document's browser panes (the add-ins' nodes: never raised here,
// as nobody clicks them).
namespace Inventor
{
    public partial class BrowserPanesObject
    {
        public BrowserPanesEventsObject BrowserPanesEvents { get; } = new BrowserPanesEventsObject();
        BrowserPanesEvents BrowserPanes.BrowserPanesEvents => BrowserPanesEvents;
    }
}
