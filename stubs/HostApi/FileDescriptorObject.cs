// Stand-in for the CAD host's API: the file that an image refers to.
namespace Inventor
{
    public class FileDescriptorObject : FileDescriptor
    {
        public FileDescriptorObject(string fullFileName)
        {
            FullFileName = fullFileName;
        }

        public string FullFileName { get; }
    }
}
