// Stand-in for the CAD host's API: a collection of objects enumerator, with the members that the callers read.
namespace Inventor
{
    public interface ObjectsEnumerator : System.Collections.IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] object this[int Index] { get; }
    }
}
