// Stand-in for the CAD host's API: the bodies of a part.
namespace Inventor
{
    public interface SurfaceBodies : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
