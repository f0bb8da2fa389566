// Stand-in for the CAD host's API: a file linked into a document (e.g. a spreadsheet).
namespace Inventor
{
    public class ReferencedOLEFileDescriptor
    {
        internal ReferencedOLEFileDescriptor(string fullFileName, FileTypeEnum type)
        {
            FullFileName = fullFileName;
            OLEDocumentType = type;
            FileDescriptor = new FileDescriptor(this);
        }

        public string FullFileName { get; internal set; }
        public string DisplayName => System.IO.Path.GetFileName(FullFileName);
        public FileTypeEnum OLEDocumentType { get; }
        public FileDescriptor FileDescriptor { get; }
    }
}
