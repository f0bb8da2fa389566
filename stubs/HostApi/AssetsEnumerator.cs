// Stand-in for the CAD host's API: a collection of assets enumerator, with the members that the callers read.
namespace Inventor
{
    public interface AssetsEnumerator : System.Collections.IEnumerable
    {
        [System.Runtime.CompilerServices.IndexerName("Item")] Asset this[object Index] { get; }
        int Count { get; }
    }
}
