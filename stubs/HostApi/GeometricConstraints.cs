// Stand-in for the CAD host's API: a collection of geometric constraints, with the members that the callers read.
namespace Inventor
{
    public interface GeometricConstraints : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
