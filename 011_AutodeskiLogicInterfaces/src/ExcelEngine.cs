namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The spreadsheet engine that rules use for Excel files. Default is the system engine.
    /// </summary>
    public enum ExcelEngine
    {
        SystemExcelEngine,
        MicrosoftExcel,
        LibreCalc,
        Default = SystemExcelEngine,
    }
}
