// Stand-in for the CAD host's API: a collection of parts lists, with the members that the callers read.
namespace Inventor
{
    public interface PartsLists : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
