// Stand-in for the CAD host's API: the descriptors of the documents that a document references.
namespace Inventor
{
    public interface DocumentDescriptorsEnumerator : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
