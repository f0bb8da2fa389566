// Stand-in for the CAD host's API: a collection of i part table columns, with the members that the callers read.
namespace Inventor
{
    public interface iPartTableColumns : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
