// Stand-in for the CAD host's API: a collection of hole table columns, with the members that the callers read.
namespace Inventor
{
    public interface HoleTableColumns : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
