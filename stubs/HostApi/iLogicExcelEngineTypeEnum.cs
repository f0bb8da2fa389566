// Stand-in for the CAD host's API: the spreadsheet engine that iLogic uses (an application option).
namespace Inventor
{
    public enum iLogicExcelEngineTypeEnum
    {
        kExcelEngineSystemType,
        kExcelEngineExcelType,
    }
}
