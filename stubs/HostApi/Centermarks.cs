// Stand-in for the CAD host's API: a collection of centermarks, with the members that the callers read.
namespace Inventor
{
    public interface Centermarks : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
