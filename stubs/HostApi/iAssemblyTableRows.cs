// Stand-in for the CAD host's API: a collection of i assembly table rows, with the members that the callers read.
namespace Inventor
{
    public interface iAssemblyTableRows : System.Collections.IEnumerable
    {
        [System.Runtime.CompilerServices.IndexerName("Item")] iAssemblyTableRow this[int Index] { get; }
        int Count { get; }
    }
}
