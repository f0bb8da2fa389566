// Stand-in for the CAD host's API: a collection of model state table rows, with the members that the callers read.
namespace Inventor
{
    public interface ModelStateTableRows : System.Collections.IEnumerable
    {
        [System.Runtime.CompilerServices.IndexerName("Item")] ModelStateTableRow this[int Index] { get; }
        int Count { get; }
    }
}
