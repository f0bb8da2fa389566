// Stand-in for the CAD host's API: a document's references to other documents.
namespace Inventor
{
    using System.Collections;

    public interface ReferencedFileDescriptors : IEnumerable
    {
        int Count { get; }
    }
}
