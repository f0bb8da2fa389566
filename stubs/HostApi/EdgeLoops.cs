// Stand-in for the CAD host's API: a collection of edge loops, with the members that the callers read.
namespace Inventor
{
    public interface EdgeLoops : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
