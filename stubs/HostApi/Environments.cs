// Stand-in for the CAD host's API: the host's environments, found by internal name.
namespace Inventor
{
    public interface Environments : System.Collections.IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] Environment this[object Index] { get; }
    }
}
