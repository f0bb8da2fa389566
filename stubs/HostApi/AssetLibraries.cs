// Stand-in for the CAD host's API: a collection of asset libraries, with the members that the callers read.
namespace Inventor
{
    public interface AssetLibraries : System.Collections.IEnumerable
    {
        [System.Runtime.CompilerServices.IndexerName("Item")] AssetLibrary this[object Index] { get; }
        int Count { get; }
    }
}
