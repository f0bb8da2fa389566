// Stand-in for the CAD host's API: a collection of sketches3 d, with the members that the callers read.
namespace Inventor
{
    public interface Sketches3D : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
