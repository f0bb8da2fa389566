// Stand-in for the CAD host's API: a collection of transition symbols, with the members that the callers read.
namespace Inventor
{
    public interface TransitionSymbols : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
