// Stand-in for the CAD host's API: the print range values that the callers name.
namespace Inventor
{
    public enum PrintRangeEnum
    {
        kPrintAllSheets,
        kPrintCurrentSheet,
        kPrintSheetRange,
    }
}
