// Stand-in for the CAD host's API: a collection of work planes, with the members that the callers read.
namespace Inventor
{
    public interface WorkPlanes : System.Collections.IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] WorkPlane this[object Index] { get; }
    }
}
