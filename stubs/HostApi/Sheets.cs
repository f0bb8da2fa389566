// Stand-in for the CAD host's API: a collection of sheets, with the members that the callers read.
namespace Inventor
{
    public interface Sheets : System.Collections.IEnumerable
    {
        Sheet Add(DrawingSheetSizeEnum SheetSize, PageOrientationTypeEnum SheetOrientation, string SheetName, object Width, object Height);
        int Count { get; }
    }
}
