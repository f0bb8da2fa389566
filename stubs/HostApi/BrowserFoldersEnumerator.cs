// Stand-in for the CAD host's API: a collection of browser folders enumerator, with the members that the callers read.
namespace Inventor
{
    public interface BrowserFoldersEnumerator : System.Collections.IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] BrowserFolder this[object Index] { get; }
    }
}
