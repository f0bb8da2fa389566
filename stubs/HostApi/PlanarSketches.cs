// Stand-in for the CAD host's API: a collection of planar sketches, with the members that the callers read.
namespace Inventor
{
    public interface PlanarSketches : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
