// Stand-in for the CAD host's API: the kinds of linked file.
namespace Inventor
{
    public enum FileTypeEnum
    {
        kUnknownFileType = 0,
        // The number that the callers compare a linked spreadsheet's kind with.
        kExcelFileType = 3331,
    }
}
