// Stand-in for the CAD host's API: a collection of edge symbols, with the members that the callers read.
namespace Inventor
{
    public interface EdgeSymbols : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
