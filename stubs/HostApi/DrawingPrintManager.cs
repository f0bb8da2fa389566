// Stand-in for the CAD host's API: a drawing print manager object, with the members that the callers read.
namespace Inventor
{
    public interface DrawingPrintManager
    {
        bool AllColorsAsBlack { get; set; }
        bool RemoveLineWeights { get; set; }
        PrintRangeEnum PrintRange { get; set; }
        void SetSheetRange(int FromSheet, int ToSheet);
        bool PrintExcludedSheets { get; set; }
        void PrintToFile(string FileName);
    }
}
