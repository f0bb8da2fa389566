// Stand-in for the CAD host's API: a collection of features, with the members that the callers read.
namespace Inventor
{
    public interface Features : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
