// Stand-in for the CAD host's API: a collection of browser nodes enumerator, with the members that the callers read.
namespace Inventor
{
    public interface BrowserNodesEnumerator : System.Collections.IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] BrowserNode this[object Index] { get; }
    }
}
