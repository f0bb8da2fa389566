// Stand-in for the CAD host's API: a model state table row object, with the members that the callers read.
namespace Inventor
{
    public interface ModelStateTableRow
    {
        string MemberName { get; }
        int Index { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] ModelStateTableCell this[object Index] { get; }
    }
}
