// Stand-in for the CAD host's API: the kinds of file (linked files, documents by their extension; callers use two names for some).
namespace Inventor
{
    public enum FileTypeEnum
    {
        kUnknownFileType = 0,
        // The number that the callers compare a linked spreadsheet's kind with.
        kExcelFileType = 3331,
        kPartFileType = 3,
        kIPTFileType = 3,
        kAssemblyFileType = 4,
        kIAMFileType = 4,
        kDrawingFileType = 5,
        kIDWFileType = 5,
        kPresentationFileType = 6,
        kIPNFileType = 6,
    }
}
