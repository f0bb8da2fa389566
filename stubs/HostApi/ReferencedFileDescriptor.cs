// Stand-in for the CAD host's API: a document's reference to another document: where it points, and whether that file is there.
namespace Inventor
{
    public interface ReferencedFileDescriptor
    {
        string FullFileName { get; }
        string DisplayName { get; }
        ReferenceStatusEnum ReferenceStatus { get; }
    }
}
