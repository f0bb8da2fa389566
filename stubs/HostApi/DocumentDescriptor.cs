// Stand-in for the CAD host's API: a document descriptor object, with the members that the callers read.
namespace Inventor
{
    public interface DocumentDescriptor
    {
        bool ReferenceMissing { get; }
    }
}
