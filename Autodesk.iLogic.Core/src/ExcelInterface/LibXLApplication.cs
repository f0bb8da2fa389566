namespace Autodesk.iLogic.Core.ExcelInterface
{
    using System.IO;

    /// <summary>
    /// The core's own spreadsheet engine (no spreadsheet program needed): opens a workbook file (.xls or .xlsx)
    /// for reading.
    /// </summary>
    public class LibXLApplication
    {
        public object Open(string fullFileName)
        {
            if (!File.Exists(fullFileName))
                throw new FileNotFoundException("No workbook " + fullFileName, fullFileName);
            return new LibXLWorkbook(fullFileName);
        }
    }
}
