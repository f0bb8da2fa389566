// Stand-in for the CAD host's API: the open views.
namespace Inventor
{
    public interface Views : System.Collections.IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] View this[int Index] { get; }
    }
}
