// Stand-in for the CAD host's API: an image in a sketch, embedded or linked to a file.
namespace Inventor
{
    public interface SketchImage
    {
        bool LinkedToFile { get; }
        FileDescriptor ReferencedFileDescriptor { get; }
    }
}
