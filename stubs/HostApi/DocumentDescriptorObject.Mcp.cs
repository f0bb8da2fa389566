// Stand-in for the CAD host's API: the file descriptor of a placed document (the stand-in tracks none: null).
namespace Inventor
{
    public partial class DocumentDescriptorObject
    {
        public FileDescriptor ReferencedFileDescriptor => null;
    }
}
