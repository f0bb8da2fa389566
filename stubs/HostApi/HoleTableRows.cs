// Stand-in for the CAD host's API: a collection of hole table rows, with the members that the callers read.
namespace Inventor
{
    public interface HoleTableRows : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
