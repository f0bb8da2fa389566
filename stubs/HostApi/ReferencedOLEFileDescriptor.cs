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
        public ReferenceStatusEnum ReferenceStatus =>
            System.IO.File.Exists(FullFileName) ? ReferenceStatusEnum.kUpToDateReferenceStatus : ReferenceStatusEnum.kMissingReferencedFileStatus;

        /// <summary>The link's number among its document's references (from 1), then its file.</summary>
        public string LogicalName => Index + ":" + FullFileName;

        internal int Index { get; set; }
    }
}
