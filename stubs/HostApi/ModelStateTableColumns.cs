// Stand-in for the CAD host's API: a collection of model state table columns, with the members that the callers read.
namespace Inventor
{
    public interface ModelStateTableColumns : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
