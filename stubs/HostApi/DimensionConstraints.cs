// Stand-in for the CAD host's API: a collection of dimension constraints, with the members that the callers read.
namespace Inventor
{
    public interface DimensionConstraints : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
