namespace Autodesk.iLogic.Core.Automation
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.iLogic.Core.LogWrapper;
    using Autodesk.iLogic.Interfaces;
    using global::iLogic;
    using global::iLogic.RuleStorage;
    using global::iLogic.XML;
    using Inventor;

    /// <summary>
    /// The core's automation engine (011's IiLogicAutomation), which the automation objects forward to: rules of
    /// documents added, run (with arguments), deleted, compiled; external rules run; parameter values read and set
    /// (setting one runs the rules that use it); parameters to and from XML; the options, logs and event triggers.
    /// </summary>
    public class AutomationEngine : IiLogicAutomation
    {
        private readonly iLogicCentral m_central;
        private int m_multiValueDefaultIndex;
        private bool m_multiValueSetValue = true;

        public AutomationEngine(iLogicCentral central)
        {
            m_central = central;
            FileOptions = new AutomationFileOptions(central);
        }

        public int InternalVersionMajor => m_central.Application.SoftwareVersion.Major;
        public int InternalVersionMinor => m_central.Application.SoftwareVersion.Minor;

        /// <summary>Adds the rule and runs it (a rule of that name gets the new text and runs).</summary>
        public iLogicRule AddRule(Document doc, string ruleName, string ruleText)
        {
            var rule = AddRuleWithoutRunning(doc, ruleName, ruleText);
            RunRule(doc, ruleName);
            return rule;
        }

        public iLogicRule AddRuleWithoutRunning(Document doc, string ruleName, string ruleText)
        {
            var existing = new DocumentRuleList(doc).GetRuleByName(ruleName);
            if (existing != null)
            {
                existing.RuleText = ruleText;
                RuleEditAndRun.ClearCodeAssembly(existing, m_central);
                return new RuleForAutomation(existing);
            }
            var rule = DocumentRuleListUtil.AddRuleWithoutRunning(doc, ruleName, ruleText, string.Empty, new RuleOptions(), true)
                ?? throw new ArgumentException("The rule \"" + ruleName + "\" could not be added.");
            return new RuleForAutomation(rule);
        }

        /// <summary>0 when the rule was deleted, -1 when there is none of that name.</summary>
        public int DeleteRule(Document doc, string ruleName)
        {
            var rule = new DocumentRuleList(doc).GetRuleByName(ruleName);
            if (rule == null)
                return -1;
            DocumentRuleListUtil.DeleteRule(rule, doc);
            return 0;
        }

        public int RunRule(Document doc, string ruleName) => RunRuleWithArguments(doc, ruleName, null);

        public int RunRuleWithArguments(Document doc, string ruleName, NameValueMap ruleArguments)
        {
            var rule = new DocumentRuleList(doc).GetRuleByName(ruleName);
            return rule == null ? iLogicStatus.RuleNotFound : Run(rule, doc, ruleArguments);
        }

        public int RunExternalRule(Document doc, string ruleName) => RunExternalRuleWithArguments(doc, ruleName, null);

        public int RunExternalRuleWithArguments(Document doc, string ruleName, NameValueMap ruleArguments)
        {
            var rule = m_central.ExternalRules.FindOrAddRuleByPartialPath(ruleName, doc, m_central.InventorServerObject);
            return rule == null ? iLogicStatus.RuleNotFound : Run(rule, doc, ruleArguments);
        }

        public int RunRuleDirect(iLogicRule rule) => RunRuleDirectWithArguments(rule, null);

        public int RunRuleDirectWithArguments(iLogicRule rule, NameValueMap ruleArguments)
        {
            var ruleInDoc = ((RuleForAutomation)rule).Rule;
            return Run(ruleInDoc, ruleInDoc.Document, ruleArguments);
        }

        private int Run(ILmiRule rule, Document doc, NameValueMap arguments)
        {
            if (!m_central.RulesEnabled)
                return iLogicStatus.Success;
            var runner = new RuleVisitorRunner(m_central, arguments, doc, true);
            runner.VisitRule(rule, doc);
            return runner.LastStatus.status;
        }

        public object get_ParamValue(Document doc, string paramName) => ParamUtil.ValueInOwnUnits(Param(doc, paramName), doc);

        /// <summary>Sets the value in the parameter's units; the rules that use the parameter run.</summary>
        public void set_ParamValue(Document doc, string paramName, object value)
        {
            Parameter parameter = Param(doc, paramName);
            object newValue = ParamUtil.ValueFromOwnUnits(parameter, doc, value);
            if (!Equals(newValue, parameter.Value))
                parameter.Value = newValue;
        }

        public object get_ParamValueInComponent(Document doc, string componentOrDocName, string paramName) =>
            get_ParamValue(Component(doc, componentOrDocName), paramName);

        public void set_ParamValueInComponent(Document doc, string componentOrDocName, string paramName, object value) =>
            set_ParamValue(Component(doc, componentOrDocName), paramName, value);

        public object get_ParamValueDirect(iLogicParameter param) => param.Value;

        public void set_ParamValueDirect(iLogicParameter param, object value)
        {
            var p = (ParameterForAutomation)param;
            set_ParamValue(p.Document, p.Parameter.Name, value);
        }

        public IEnumerable get_Rules(Document doc) => new DocumentRuleList(doc).Select(r => new RuleForAutomation(r)).ToList();

        public iLogicRule GetRule(Document doc, string ruleName)
        {
            var rule = new DocumentRuleList(doc).GetRuleByName(ruleName);
            return rule == null ? null : new RuleForAutomation(rule);
        }

        public IEnumerable get_Params(Document doc) => doc.Parameters.Cast<Parameter>().Select(p => new ParameterForAutomation(p, doc)).ToList();

        public iLogicParameter GetParam(Document doc, string paramName)
        {
            var parameter = ParamUtil.FindParameter(doc, paramName);
            return parameter == null ? null : new ParameterForAutomation(parameter, doc);
        }

        /// <summary>Whether setting a parameter's list of values also sets its value (to the list's default entry) when the value is not in the list.</summary>
        public void MultiValueSetValueOptions(bool doSetValue, int DefaultIndex = 0, string NumericCompare = "Close")
        {
            m_multiValueSetValue = doSetValue;
            m_multiValueDefaultIndex = DefaultIndex;
        }

        public string[] get_ParamMultiValues(Document doc, string paramName) =>
            CadExpressionList.GetExpressionList(ParamUtil.FindParameter(doc, paramName) ?? throw new ArgumentException("No parameter named " + paramName));

        public void set_ParamMultiValues(Document doc, string paramName, string[] value) =>
            set_InventorParamMultiValues(ParamUtil.FindParameter(doc, paramName) ?? throw new ArgumentException("No parameter named " + paramName), value);

        public string[] get_InventorParamMultiValues(Parameter param) => CadExpressionList.GetExpressionList(param);

        public void set_InventorParamMultiValues(Parameter param, string[] value)
        {
            CadExpressionList.SetExpressionList(param, value);
            string current = new CadParamWithExpression(param).ExpressionForDisplay;
            if (m_multiValueSetValue && value.Length > 0 && Array.IndexOf(value, current) < 0)
                new CadParamWithExpression(param).ExpressionForDisplay = value[Math.Min(Math.Max(m_multiValueDefaultIndex, 0), value.Length - 1)];
        }

        public bool CallingFromOutside { get => m_central.CallingFromOutside; set => m_central.CallingFromOutside = value; }

        public void DeleteAllRules(Document doc) => RuleDeleter.DeleteAllRules(doc, m_central, true);

        public void DeleteAllRulesInDocument(Document doc) => RuleDeleter.DeleteAllRules(doc, m_central, false);

        /// <summary>The rules, the event rules and the accepted rules of the document go.</summary>
        public void DeleteAlliLogicObjects(Document doc)
        {
            RuleDeleter.DeleteAllRules(doc, m_central, false);
            foreach (string setName in new[] { "iLogicEventsRules", "iLogicAcceptedRules" })
                if (doc.AttributeSets.get_NameIsUsed(setName))
                    doc.AttributeSets.get_Item(setName).Delete();
        }

        /// <summary>0 when loaded without errors, else the count of parameters that failed.</summary>
        public int ParametersXmlLoad(Document doc, string xmlFileName)
        {
            List<string> errs = null;
            XmlParametersAuto.XmlLoad(doc, xmlFileName, ref errs);
            return errs.Count;
        }

        public int ParametersXmlSave(Document doc, string xmlFileName, XmlSaveOption saveOption = XmlSaveOption.kAll) =>
            XmlParametersAuto.XmlSave(doc, xmlFileName, saveOption);

        public bool RulesEnabled { get => m_central.RulesEnabled; set => m_central.RulesEnabled = value; }
        public bool RulesOnEventsEnabled { get => m_central.EventsConnector.RulesOnEventsEnabled; set => m_central.EventsConnector.RulesOnEventsEnabled = value; }

        public void EnterDelayedRuleRunningMode() => m_central.DelayedRuleRunner.EnterDelayedRuleRunningMode();
        public void ExitDelayedRuleRunningMode(bool RunRules = true) => m_central.DelayedRuleRunner.ExitDelayedRuleRunningMode(RunRules);
        public bool InDelayedRuleRunningMode => m_central.DelayedRuleRunner.InDelayedRuleRunningMode;

        public iLogicFileOptions FileOptions { get; }
        public ExceptionsLog RuleExceptionsLog => m_central.RuleExceptionsLog;
        public LogControl LogControl => LoggerFactory.LogControl;
        public bool SilentOperation { get => m_central.SilentOperation; set => m_central.SilentOperation = value; }

        public ExcelEngine ExcelEngine
        {
            get => m_central.CommonSettings?.ExcelEngine ?? ExcelEngine.Default;
            set
            {
                if (m_central.CommonSettings != null)
                    m_central.CommonSettings.ExcelEngine = value;
            }
        }

        public EventTriggers EventTriggers { get; } = new AutomationEventTriggers();

        public NamedEntities GetNamedEntities(Document document) =>
            throw new NotSupportedException("Named entities are kept by the add-in's named geometry, which is not part of the core.");

        public RuleRunningOrder GetRuleRunningOrderOption(Document document) =>
            document.AttributeSets.get_NameIsUsed(RunningOrderSet) ? RuleRunningOrder.Browser : RuleRunningOrder.Legacy;

        public void SetRuleRunningOrderOption(Document document, RuleRunningOrder order)
        {
            bool stored = document.AttributeSets.get_NameIsUsed(RunningOrderSet);
            if (order == RuleRunningOrder.Browser && !stored)
                document.AttributeSets.Add(RunningOrderSet);
            else if (order == RuleRunningOrder.Legacy && stored)
                document.AttributeSets.get_Item(RunningOrderSet).Delete();
        }

        private const string RunningOrderSet = "iLogicBrowserOrder";

        public CompileResult CompileRule(Document doc, string ruleName)
        {
            var rule = new DocumentRuleList(doc).GetRuleByName(ruleName) ?? throw new ArgumentException("No rule named \"" + ruleName + "\".");
            return Compile(rule, doc);
        }

        public CompileResult CompileExternalRule(string ruleName)
        {
            var doc = m_central.Application.ActiveDocument;
            var rule = m_central.ExternalRules.FindOrAddRuleByPartialPath(ruleName, doc, m_central.InventorServerObject)
                ?? throw new ArgumentException(ExternalRuleManager.CannotFindRuleFileMessage("CompileExternalRule", ruleName));
            return Compile(rule, doc);
        }

        private CompileResult Compile(ILmiRule rule, Document doc)
        {
            var errors = new RuleEvalErrorList();
            bool silent = m_central.SilentOperation;
            m_central.SilentOperation = true;
            try
            {
                new RuleEvalContainer(rule, doc, errors).CompileRule();
            }
            finally
            {
                m_central.SilentOperation = silent;
            }
            return new AutomationCompileResult(errors);
        }

        public iLogicSecurityOptions SecurityOptions { get; } = new AutomationSecurityOptions();

        private static Parameter Param(Document doc, string paramName) =>
            ParamUtil.FindParameter(doc, paramName) ?? throw new ArgumentException("No parameter named \"" + paramName + "\" in " + doc.DisplayName);

        /// <summary>The document of that name among the document and those it references.</summary>
        private static Document Component(Document doc, string name) =>
            new[] { doc }.Concat(CadDocUtil.ReferencedDocuments(doc)).FirstOrDefault(d =>
                string.Equals(System.IO.Path.GetFileNameWithoutExtension(d.DisplayName), System.IO.Path.GetFileNameWithoutExtension(name), StringComparison.OrdinalIgnoreCase))
            ?? throw new ArgumentException("No component or document named \"" + name + "\"");
    }
}
