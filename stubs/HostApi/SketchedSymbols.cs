// Stand-in for the CAD host's API: a collection of sketched symbols, with the members that the callers read.
namespace Inventor
{
    public interface SketchedSymbols : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
