// Stand-in for the CAD host's API: a collection of parts list columns, with the members that the callers read.
namespace Inventor
{
    public interface PartsListColumns : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
