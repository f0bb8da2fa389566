// Stand-in for the CAD host's API: a read-only list of documents (those that a document references); 1-based.
namespace Inventor
{
    using System.Runtime.CompilerServices;

    public interface DocumentsEnumerator : System.Collections.IEnumerable
    {
        int Count { get; }

        [IndexerName("Item")]
        Document this[int Index] { get; }
    }
}
