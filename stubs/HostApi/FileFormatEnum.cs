// Stand-in for the CAD host's API: the file formats that a document's data is exported in.
namespace Inventor
{
    public enum FileFormatEnum
    {
        kRelaxedOpenXMLFormatType,
    }
}
