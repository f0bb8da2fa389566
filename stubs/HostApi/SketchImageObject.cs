// Stand-in for the CAD host's API: an image of a sketch, embedded or linked to a file by its full name.
namespace Inventor
{
    public class SketchImageObject : SketchImage
    {
        public SketchImageObject(string fullFileName, bool linkedToFile)
        {
            ReferencedFileDescriptor = new ReferencedOLEFileDescriptor(fullFileName, FileTypeEnum.kUnknownFileType).FileDescriptor;
            LinkedToFile = linkedToFile;
        }

        public bool LinkedToFile { get; }
        public FileDescriptor ReferencedFileDescriptor { get; }
    }
}
