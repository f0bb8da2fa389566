namespace Autodesk.iLogic.Core.ExcelInterface
{
    using System.Collections.Generic;
    using System.IO;
    using ExcelDataReader;

    /// <summary>
    /// A workbook that the core's spreadsheet engine opened: its sheets, read with ExcelDataReader.
    /// </summary>
    public class LibXLWorkbook
    {
        internal LibXLWorkbook(string fullFileName)
        {
            FullFileName = fullFileName;
        }

        public string FullFileName { get; }

        /// <summary>The names of the workbook's sheets, in their order.</summary>
        public List<string> GetSheetNames()
        {
            var names = new List<string>();
            using (var stream = File.Open(FullFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    names.Add(reader.Name);
                }
                while (reader.NextResult());
            }
            return names;
        }
    }
}
