// Stand-in for the CAD host's API: the kinds of linked file.
namespace Inventor
{
    public enum FileTypeEnum
    {
        kUnknownFileType = 0,
        kExcelFileType = 2,
    }
}
