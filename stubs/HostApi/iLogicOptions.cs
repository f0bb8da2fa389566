// Stand-in for the CAD host's API: a i logic options object, with the members that the callers read.
namespace Inventor
{
    public interface iLogicOptions
    {
        string[] ExternalRuleDirectories { get; set; }
        object ExternalRuleFileNames { get; set; }
        string ExternalRuleDefaultExtension { get; set; }
        string CustomAddInDirectory { get; set; }
        bool EnableRuleSecurityInspection { get; set; }
        iLogicEventTriggersFilterEnum EventTriggersFilter { get; set; }
        iLogicExcelEngineTypeEnum ExcelEngineType { get; set; }
    }
}
