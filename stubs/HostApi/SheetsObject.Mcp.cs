// Stand-in for the CAD host's API: a new sheet of a drawing (named, or "Sheet:<n>"); the size and orientation are
// not kept.
namespace Inventor
{
    public partial class SheetsObject
    {
        public Sheet Add(DrawingSheetSizeEnum SheetSize, PageOrientationTypeEnum SheetOrientation, string SheetName, object Width, object Height)
        {
            var sheet = new SheetObject(string.IsNullOrEmpty(SheetName) ? "Sheet:" + (m_sheets.Count + 1) : SheetName);
            m_sheets.Add(sheet);
            return sheet;
        }
    }
}
