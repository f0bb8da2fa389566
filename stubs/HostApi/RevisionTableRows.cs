// Stand-in for the CAD host's API: a collection of revision table rows, with the members that the callers read.
namespace Inventor
{
    public interface RevisionTableRows : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
