// Stand-in for the CAD host's API: a collection of i assembly table columns, with the members that the callers read.
namespace Inventor
{
    public interface iAssemblyTableColumns : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
