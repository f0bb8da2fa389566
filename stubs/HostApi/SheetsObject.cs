// Stand-in for the CAD host's API: a drawing's sheets in memory: one layout sheet.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public partial class SheetsObject : Sheets
    {
        private readonly List<Sheet> m_sheets = new List<Sheet> { new SheetObject("Sheet:1") };

        public int Count => m_sheets.Count;

        public IEnumerator GetEnumerator() => m_sheets.GetEnumerator();
    }
}
