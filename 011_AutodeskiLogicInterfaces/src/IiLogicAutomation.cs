/*
 * Declares the engine calls that the automation objects forward to. Rules are added, run, compiled
 * and deleted by name within a document, or through a rule object; parameters are read and written
 * by name, by name within a component, or through a parameter object. The Direct variants take an
 * iLogicRule or iLogicParameter, such as one from GetRule or GetParam, in place of a document and
 * name. Switches, logs, trigger sets and option objects that hold for the whole engine are
 * properties with no document argument.
 */
namespace Autodesk.iLogic.Interfaces
{
    using System.Collections;
    using Inventor;

    /// <summary>
    /// The iLogic automation engine: rules, parameters and options of the documents, as the automation
    /// objects (iLogicAutomation for COM clients, iLogicAutomationNonCOM in process) hand them on.
    /// </summary>
    public interface IiLogicAutomation
    {
        int InternalVersionMajor { get; }
        int InternalVersionMinor { get; }

        iLogicRule AddRule(Document doc, string ruleName, string ruleText);
        iLogicRule AddRuleWithoutRunning(Document doc, string ruleName, string ruleText);
        int DeleteRule(Document doc, string ruleName);

        int RunRule(Document doc, string ruleName);
        int RunExternalRule(Document doc, string ruleName);
        int RunRuleDirect(iLogicRule rule);
        int RunRuleWithArguments(Document doc, string ruleName, NameValueMap ruleArguments);
        int RunExternalRuleWithArguments(Document doc, string ruleName, NameValueMap ruleArguments);
        int RunRuleDirectWithArguments(iLogicRule rule, NameValueMap ruleArguments);

        object get_ParamValue(Document doc, string paramName);
        void set_ParamValue(Document doc, string paramName, object value);
        object get_ParamValueInComponent(Document doc, string componentOrDocName, string paramName);
        void set_ParamValueInComponent(Document doc, string componentOrDocName, string paramName, object value);
        object get_ParamValueDirect(iLogicParameter param);
        void set_ParamValueDirect(iLogicParameter param, object value);

        IEnumerable get_Rules(Document doc);
        iLogicRule GetRule(Document doc, string ruleName);
        IEnumerable get_Params(Document doc);
        iLogicParameter GetParam(Document doc, string paramName);

        /// <summary>
        /// Takes no document, so its options belong to no single document; omitted arguments mean
        /// index 0 and the comparison "Close".
        /// </summary>
        void MultiValueSetValueOptions(bool doSetValue, int DefaultIndex = 0, string NumericCompare = "Close");
        string[] get_ParamMultiValues(Document doc, string paramName);
        void set_ParamMultiValues(Document doc, string paramName, string[] value);
        string[] get_InventorParamMultiValues(Parameter param);
        void set_InventorParamMultiValues(Parameter param, string[] value);

        bool CallingFromOutside { get; set; }

        void DeleteAllRules(Document doc);
        void DeleteAllRulesInDocument(Document doc);
        void DeleteAlliLogicObjects(Document doc);

        int ParametersXmlLoad(Document doc, string xmlFileName);
        /// <summary>
        /// When no option is passed, saveOption is XmlSaveOption.kAll.
        /// </summary>
        int ParametersXmlSave(Document doc, string xmlFileName, XmlSaveOption saveOption = XmlSaveOption.kAll);

        bool RulesEnabled { get; set; }
        bool RulesOnEventsEnabled { get; set; }

        /// <summary>
        /// Enter and Exit are used as a pair; Exit takes RunRules, which is true when omitted, and
        /// InDelayedRuleRunningMode reports whether the mode is on between the two calls.
        /// </summary>
        void EnterDelayedRuleRunningMode();
        void ExitDelayedRuleRunningMode(bool RunRules = true);
        bool InDelayedRuleRunningMode { get; }

        iLogicFileOptions FileOptions { get; }
        ExceptionsLog RuleExceptionsLog { get; }
        LogControl LogControl { get; }
        bool SilentOperation { get; set; }
        ExcelEngine ExcelEngine { get; set; }
        EventTriggers EventTriggers { get; }

        NamedEntities GetNamedEntities(Document document);
        /// <summary>
        /// The running order is kept per document: read it with the getter and change it with the
        /// setter, each for the same Document.
        /// </summary>
        RuleRunningOrder GetRuleRunningOrderOption(Document document);
        void SetRuleRunningOrderOption(Document document, RuleRunningOrder order);

        CompileResult CompileRule(Document doc, string ruleName);
        /// <summary>
        /// Unlike CompileRule, an external rule is compiled by name alone, with no document.
        /// </summary>
        CompileResult CompileExternalRule(string ruleName);

        iLogicSecurityOptions SecurityOptions { get; }
    }
}
