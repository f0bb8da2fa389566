// Stand-in for the CAD host's API: a document descriptor object, with the members that the callers read.
namespace Inventor
{
    public interface DocumentDescriptor
    {
        string FullDocumentName { get; }
        object ReferencedDocument { get; }
        bool ReferenceMissing { get; }
        FileDescriptor ReferencedFileDescriptor { get; }
        bool ReferenceSuppressed { get; }
        ModelStateTypeEnum ReferencedModelState { get; }
    }
}
