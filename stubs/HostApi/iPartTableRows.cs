// Stand-in for the CAD host's API: a collection of i part table rows, with the members that the callers read.
namespace Inventor
{
    public interface iPartTableRows : System.Collections.IEnumerable
    {
        [System.Runtime.CompilerServices.IndexerName("Item")] iPartTableRow this[int Index] { get; }
        int Count { get; }
    }
}
