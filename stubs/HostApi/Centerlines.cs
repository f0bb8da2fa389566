// Stand-in for the CAD host's API: a collection of centerlines, with the members that the callers read.
namespace Inventor
{
    public interface Centerlines : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
