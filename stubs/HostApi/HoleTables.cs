// Stand-in for the CAD host's API: a collection of hole tables, with the members that the callers read.
namespace Inventor
{
    public interface HoleTables : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
