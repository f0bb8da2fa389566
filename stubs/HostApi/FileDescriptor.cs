// Stand-in for the CAD host's API: the file that a document or image refers to.
namespace Inventor
{
    public interface FileDescriptor
    {
        string FullFileName { get; }
    }
}
