// Stand-in for the CAD host's API: a drawing's sheets.
namespace Inventor
{
    public interface Sheets : System.Collections.IEnumerable
    {
        int Count { get; }
        Sheet Add(DrawingSheetSizeEnum SheetSize, PageOrientationTypeEnum SheetOrientation, string SheetName, object Width, object Height);
    }
}
