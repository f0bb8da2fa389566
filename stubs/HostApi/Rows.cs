// Stand-in for the CAD host's API: a collection of rows, with the members that the callers read.
namespace Inventor
{
    public interface Rows : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
