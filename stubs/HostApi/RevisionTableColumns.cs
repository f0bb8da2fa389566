// Stand-in for the CAD host's API: a collection of revision table columns, with the members that the callers read.
namespace Inventor
{
    public interface RevisionTableColumns : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
