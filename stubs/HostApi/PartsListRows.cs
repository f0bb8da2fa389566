// Stand-in for the CAD host's API: a collection of parts list rows, with the members that the callers read.
namespace Inventor
{
    public interface PartsListRows : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
