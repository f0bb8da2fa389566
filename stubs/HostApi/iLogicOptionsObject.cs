// Stand-in for the CAD host's API: the iLogic options of the application: no external rule directories or files
// until they are set.
namespace Inventor
{
    public class iLogicOptionsObject : iLogicOptions
    {
        public string[] ExternalRuleDirectories { get; set; } = new string[0];
        public object ExternalRuleFileNames { get; set; } = new string[0];
        public string ExternalRuleDefaultExtension { get; set; } = ".iLogicVb";
        public string CustomAddInDirectory { get; set; } = "";
        public bool EnableRuleSecurityInspection { get; set; } = true;
        public iLogicEventTriggersFilterEnum EventTriggersFilter { get; set; } = iLogicEventTriggersFilterEnum.kiLogicFilterAllowAll;
        public iLogicExcelEngineTypeEnum ExcelEngineType { get; set; } = iLogicExcelEngineTypeEnum.kExcelEngineSystemType;
    }
}
