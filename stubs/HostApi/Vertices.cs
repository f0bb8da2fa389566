// Stand-in for the CAD host's API: a collection of vertices, with the members that the callers read.
namespace Inventor
{
    public interface Vertices : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
