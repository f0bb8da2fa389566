// Stand-in for the CAD host's API: a collection of columns, with the members that the callers read.
namespace Inventor
{
    public interface Columns : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
