// Stand-in for the CAD host's API: a collection of browser panes, with the members that the callers read.
namespace Inventor
{
    public interface BrowserPanes : System.Collections.IEnumerable
    {
        BrowserPane ActivePane { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] BrowserPane this[object Index] { get; }
        int Count { get; }
    }
}
