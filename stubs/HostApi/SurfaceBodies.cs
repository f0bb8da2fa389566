// Stand-in for the CAD host's API: a collection of surface bodies, with the members that the callers read.
namespace Inventor
{
    public interface SurfaceBodies : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
