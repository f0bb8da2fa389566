// Stand-in for the CAD host's API: a collection of balloons, with the members that the callers read.
namespace Inventor
{
    public interface Balloons : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
