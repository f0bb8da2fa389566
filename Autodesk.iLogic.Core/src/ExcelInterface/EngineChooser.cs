namespace Autodesk.iLogic.Core.ExcelInterface
{
    using System;
    using System.IO;
    using System.Linq;
    using Autodesk.iLogic.Interfaces;

    /// <summary>Why the spreadsheet editing engine is not the one that the options ask for.</summary>
    public enum ReasonForEngine
    {
        NoReason,
        /// <summary>No spreadsheet application is installed: the internal engine is used.</summary>
        NoSpreadsheetApplication,
    }

    /// <summary>
    /// Which engine edits spreadsheets for rules: the options' choice, unless no spreadsheet application
    /// (the COM spreadsheet, or LibreOffice when the options ask for it) is installed.
    /// </summary>
    public static class EngineChooser
    {
        /// <summary>The spreadsheet application's COM class is registered (where COM activation is missing, as under mono,
        /// the lookup throws: none is).</summary>
        public static bool ExcelCOMIsAvailable
        {
            get
            {
                try
                {
                    return Type.GetTypeFromProgID("Excel.Application") != null;
                }
                catch (NotImplementedException)
                {
                    return false;
                }
            }
        }

        /// <summary>The options ask for LibreOffice and its program is found.</summary>
        public static bool LibreCalcRequestedAndAvailable =>
            iLogicCentral.Instance?.CommonSettings?.ExcelEngine == ExcelEngine.LibreCalc && LibreOfficeProgram() != null;

        public static (ExcelEngine engine, ReasonForEngine reason) GetEngineSelection()
        {
            var requested = iLogicCentral.Instance?.CommonSettings?.ExcelEngine ?? ExcelEngine.Default;
            if (requested == ExcelEngine.LibreCalc && LibreCalcRequestedAndAvailable)
                return (ExcelEngine.LibreCalc, ReasonForEngine.NoReason);
            if (!ExcelCOMIsAvailable && !LibreCalcRequestedAndAvailable)
                return (ExcelEngine.SystemExcelEngine, ReasonForEngine.NoSpreadsheetApplication);
            return (requested, ReasonForEngine.NoReason);
        }

        public static string GetReasonMessage(ReasonForEngine reason) =>
            reason == ReasonForEngine.NoSpreadsheetApplication ? Resources.ExceptionMsgs.NoSpreadsheetApplication : string.Empty;

        /// <summary>LibreOffice's program on the PATH (soffice), or null.</summary>
        private static string LibreOfficeProgram() =>
            (Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(Path.PathSeparator)
                .Where(d => d.Length > 0)
                .SelectMany(d => new[] { Path.Combine(d, "soffice"), Path.Combine(d, "soffice.exe") })
                .FirstOrDefault(File.Exists);
    }
}
