/*
 * Lists the Excel workbooks tied to one Inventor document and the worksheet names inside one of
 * them. Workbook names come from two sources in this order: OLE references whose type code is the
 * Excel one, by display name, then unlinked parameter tables, by file name. GetExcelWorksheetNames
 * walks the same sources in the same order and stops at the first entry whose name equals the one
 * given. Sheet names are read from the referenced file itself, or from a temporary .xlsx export of
 * the parameter table. An entry that throws is skipped, and no match yields an empty list.
 */
using System;
using System.Collections.Generic;
using Inventor;
using iLogic;
using Autodesk.iLogic.Core.ExcelInterface;
using System.IO;

namespace Autodesk.iLogic.Codeblocks.Client
{
    class ExcelListGetter
    {
        Document _doc;

        internal ExcelListGetter(Document doc)
        {
            _doc = doc;
        }

        internal List<string> GetExcelWorkbookNames()
        {
            var nameList = new List<string>();

            foreach (ReferencedOLEFileDescriptor refFileDesc in _doc.ReferencedOLEFileDescriptors)
            {
                try
                {
                    if ((int)(refFileDesc.OLEDocumentType) == 3331 /*kExcelFileOleDoc*/)
                    {
                        nameList.Add(refFileDesc.DisplayName);
                    }
                }
                catch { }
            }

            // A null parameter table collection simply skips the second source.
            var paramTables = CadDocUtil.DocGetParams(_doc).ParameterTables;

            if (paramTables != null)
            {
                foreach (ParameterTable table in paramTables)
                {
                    try
                    {
                        if (!table.Linked)
                        {
                            nameList.Add(table.FileName);
                        }
                    }
                    catch { }
                }
            }
            return nameList;
        }
        internal List<string> GetExcelWorksheetNames(string workbookName)
        {
            var nameList = new List<string>();

            foreach (ReferencedOLEFileDescriptor item in _doc.ReferencedOLEFileDescriptors)
            {
                try
                {
                    if ((int)(item.OLEDocumentType) == 3331 /*kExcelFileOleDoc*/ && item.DisplayName == workbookName)
                    {
                        // The first match wins, so when an OLE reference and a parameter table
                        // share a name, the OLE reference's file is read.
                        return GetWorksheetNamesFromFile(item.FullFileName);                        
                    }
                }
                catch { }
            }

            var paramTables = CadDocUtil.DocGetParams(_doc).ParameterTables;

            if (paramTables != null)
            {
                foreach (ParameterTable item in paramTables)
                {
                    try
                    {
                        if (!item.Linked && item.FileName == workbookName)
                        {
                            return GetWorksheetNamesFromParameterTable(item);
                        }
                    }
                    catch { }
                }
            }

            return nameList;
        }

        /// <summary>
        /// Any failure opening or reading the workbook gives an empty list instead of an exception.
        /// </summary>
        private List<string> GetWorksheetNamesFromFile(string fullFilename)
        {
            var sheetNames = new List<string>();
            var libXL = new LibXLApplication();
            try
            {
                var wb = libXL.Open(fullFilename) as LibXLWorkbook;
                return wb.GetSheetNames();
            }
            catch { }
            return sheetNames;
        }

        private List<string> GetWorksheetNamesFromParameterTable(ParameterTable table)
        {
            // A GUID file name in the temp folder gives each export its own file, and the finally
            // deletes it even when reading fails. An Export failure throws before the try and is
            // swallowed by the caller's catch.
            var tempFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString() + ".xlsx");
            table.Export(tempFilePath, FileFormatEnum.kRelaxedOpenXMLFormatType, System.Type.Missing);
            try
            {
                return GetWorksheetNamesFromFile(tempFilePath);
            }
            finally
            {
                System.IO.File.Delete(tempFilePath);
            }
        }
    }
}
