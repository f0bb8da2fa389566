// Stand-in for the CAD host's API: a collection of edges, with the members that the callers read.
namespace Inventor
{
    public interface Edges : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
