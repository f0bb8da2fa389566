namespace iLogic
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Autodesk.iLogic.Core;
    using Autodesk.iLogic.Core.LogWrapper;
    using Autodesk.iLogic.Core.RuleProcessing;
    using Autodesk.iLogic.Core.Security;
    using Autodesk.iLogic.Exec;
    using Autodesk.iLogic.Interfaces;
    using iLogic.RuleStorage;
    using Inventor;

    /// <summary>
    /// A rule in its document as the rule compiler sees it (the core's IRulesHost): the rule's text made into the
    /// rule class, compiled in the rules' domain (the assembly kept in the code table while the text stays the
    /// same), its errors at the user's lines, its unsafe items put to the add-in; and, while it runs, the objects
    /// that rule code reaches (its parameters, ThisDoc, iLogicVb, RuleArguments, SharedVariable).
    /// </summary>
    public class RuleEvalContainer : RuleParamContainer, IRulesHost
    {
        private readonly RuleEvalErrorList m_errors;
        private RuleCode m_code;
        private string m_assemblyName;

        public static event EventHandler<RuleSuccessEventArgs> RuleSuccess;
        public static event EventHandler<RuleCompileResultEventArgs> RuleCompileResult;
        public static event EventHandler<RuleResultVisibilityOverride> RuleCompileResultVisibility;

        /// <summary>Makes the vault object for rules that use iLogicVault (set by the add-in).</summary>
        public static Func<object> CreateiLogicVault { get; set; }

        public RuleEvalContainer(ILmiRule rule, Document doc, RuleEvalErrorList errors)
            : base(doc)
        {
            Rule = rule;
            m_errors = errors ?? new RuleEvalErrorList();
        }

        public ILmiRule Rule { get; set; }

        public RuleOptions RuleFlags
        {
            get => Rule.RuleOptions;
            set => Rule.RuleOptions = value;
        }

        private iLogicCentral Central => iLogicCentral.Instance;

        internal string CodeKey => CodeAssemTable.KeyOf(Rule, Document);

        #region compiling

        public AppDomain GetOrCreateOtherDomain() => Central.DomainManager.GetOrCreateOtherDomain(Autodesk.iLogic.Common.iLogicDirectories.AddinPath);

        /// <summary>Compiles the rule unless its code table entry holds the same text; the status tells how it went.</summary>
        public RuleEvalStatus CompileRule()
        {
            m_errors.Clear();
            m_unsafeItems = new List<string>();
            m_code = new RuleCode(Rule.RuleText, Rule.RuleOptions, Document);
            string hash = m_code.Hash();
            m_assemblyName = Central.CodeTable.Find(CodeKey, hash);
            if (m_assemblyName != null)
                return new RuleEvalStatus(iLogicStatus.Success);

            if (Rule is RuleInDocument ruleInDocument)
            {
                ruleInDocument.SetParamList(m_code.Parameters.Select(p => new CadParamWithName(p, p.Name, string.Empty)).ToList());
                ruleInDocument.SetRefAssems(m_code.DllNames);
            }
            var exec = new AppDomExec { HostInterface = this };
            bool checkUnsafe = Central.CommonSettings?.RuleInspectionEnabled ?? true;
            RuleEvalStatus status;
            try
            {
                m_assemblyName = exec.CompileCodeInOtherDomain(GetOrCreateOtherDomain(), CodeName, m_code.Text, checkUnsafe, this);
                status = string.IsNullOrEmpty(m_assemblyName)
                    ? new RuleEvalStatus(Refused ? iLogicStatus.Refused : iLogicStatus.CompileError)
                    : new RuleEvalStatus(iLogicStatus.Success);
            }
            catch (FormatException ex)
            {
                m_assemblyName = null;
                var first = m_errors.Errors.FirstOrDefault(e => !e.isWarning);
                status = new RuleEvalStatus(iLogicStatus.CompileError, first?.lineNum ?? 0);
                var visibility = new RuleResultVisibilityOverride(Document, Rule);
                RuleCompileResultVisibility?.Invoke(this, visibility);
                if (visibility.DoShow && !Central.IsSilent(Rule))
                    Central.Addin.ShowCompileErrors(ex.Message, string.Empty, CompileErrorDialogTitle(CodeName));
            }
            if (status.status == iLogicStatus.Success)
                Central.CodeTable.Add(CodeKey, hash, m_assemblyName, m_unsafeItems);
            else if (status.status == iLogicStatus.CompileError)
                Central.OnRuleCompileErrors(Document, Rule, m_errors);
            RuleCompileResult?.Invoke(this, new RuleCompileResultEventArgs(Document, Rule, (Autodesk.iLogic.Core.RuleProcessing.RuleCompileResult)status.status, m_errors));
            return status;
        }

        private bool Refused { get; set; }

        private List<string> m_unsafeItems = new List<string>();

        /// <summary>The key and hash of the rule's code as it would compile now (with the code table, whether it is compiled).</summary>
        internal (string key, string hash) CurrentCode() => (CodeKey, new RuleCode(Rule.RuleText, Rule.RuleOptions, Document).Hash());

        private string CodeName => Rule is LmiRuleInFile file ? Path.GetFileNameWithoutExtension(file.FileName) : Rule.Name;

        #endregion

        #region running

        /// <summary>Runs the compiled rule with its arguments; a thrown exception is logged, told and shown.</summary>
        internal RuleEvalStatus Execute(NameValueMap arguments)
        {
            RuleArguments = new Autodesk.iLogic.Core.ForRuleCode.RuleArguments(arguments);
            var exec = new AppDomExec { HostInterface = this };
            var central = Central;
            var outer = central.CurrentRuleAndTriggered;
            var triggered = outer ?? new TriggeredRuleEval(Document);
            central.CurrentRuleAndTriggered = triggered;
            triggered.Running(Rule, Document);
            bool wasRunning = central.RuleIsRunning;
            central.RuleIsRunning = true;
            central.RunningRules.Add(Rule);
            central.UserInput?.IncrementRulesRun();
            LoggerFactory.LogRuleEntry(Rule.Name, true);
            try
            {
                exec.ExecCodeInOtherDomain(GetOrCreateOtherDomain(), m_assemblyName);
            }
            catch (Exception ex)
            {
                var lineInfo = new RuntimeExceptionLineInfo(ex, m_code);
                central.OnRuleExecutionError(Document, Rule, ex, lineInfo);
                if (!central.IsSilent(Rule))
                    central.Addin.ShowException(ex, lineInfo, "Error in rule: " + Rule.Name + ", in document: " + Document.DisplayName);
                return new RuleEvalStatus(iLogicStatus.RuntimeError);
            }
            finally
            {
                LoggerFactory.LogRuleEntry(Rule.Name, false);
                central.RunningRules.Remove(Rule);
                central.RuleIsRunning = wasRunning;
                // The first rule of a chain runs the rules that its changes trigger; they stay in its evaluation,
                // so that none of them runs twice.
                if (outer == null)
                {
                    try
                    {
                        if (!central.AutoRuleRunDisabled)
                            triggered.RunAllTriggered();
                    }
                    finally
                    {
                        central.CurrentRuleAndTriggered = null;
                        triggered.Dispose();
                    }
                }
            }
            RuleSuccess?.Invoke(this, new RuleSuccessEventArgs(Document, Rule));
            return new RuleEvalStatus(iLogicStatus.Success);
        }

        /// <summary>A parameter's value as the rule sees it (a length in its own units).</summary>
        public object GetParameterForRule(string name)
        {
            Parameter p = ParamUtil.FindParameter(Document, name) ?? throw new ArgumentException("Parameter: The parameter named \"" + name + "\" was not found.");
            return ParamUtil.ValueInOwnUnits(p, Document);
        }

        /// <summary>Writes a value that the rule changed (the same value is not written again).</summary>
        public void SetParameterFromRule(string name, object value)
        {
            Parameter p = ParamUtil.FindParameter(Document, name) ?? throw new ArgumentException("Parameter: The parameter named \"" + name + "\" was not found.");
            object newValue = ParamUtil.ValueFromOwnUnits(p, Document, value);
            if (!Equals(newValue, p.Value))
                p.Value = newValue;
        }

        public object ThisDoc => new Autodesk.iLogic.Core.ForRuleCode.RuleDocument(Document);
        public object ThisApplication => Central.Application;
        public object iLogicVb => new LowLevelInRule(Document, Central);
        public object RuleArguments { get; private set; } = new Autodesk.iLogic.Core.ForRuleCode.RuleArguments(null);
        public object SharedVariable => Central.SharedVariables;
        /// <summary>The document's forms (the add-in's iLogicForm; none while the add-in has handed in no forms glue).</summary>
        public object iLogicForm => new Autodesk.iLogic.Core.Automation.StandardObjectProvider(Document, Central).iLogicForm;

        #endregion

        #region IRulesHost

        IList<string> IRulesHost.DllNames => m_code.DllNames;
        public IList<string> ExternalSourceFiles => m_code.VbFiles.Select(f => ExternalRuleFinder.FindNonRuleFile(f, Document, Central.InventorServerObject) ?? f).ToList();
        public IList<string> ExternalRuleNames => m_code.VbRules;
        public IList<string> ResourceFileNames => m_code.ResourceFiles.Select(f => ExternalRuleFinder.FindNonRuleFile(f, Document, Central.InventorServerObject) ?? f).ToList();

        /// <summary>Another rule of the document, else an external rule of that name.</summary>
        public string GetExternalRuleText(string ruleName) =>
            new DocumentRuleList(Document).GetRuleByName(ruleName)?.RuleText ?? Central.ExternalRules.FindOrAddRuleByPartialPath(ruleName, Document, Central.InventorServerObject)?.RuleText;

        public string ResolveDllFileName(string dllName) => ExternalRuleFinder.FindNonRuleFile(dllName, Document, Central.InventorServerObject) ?? dllName;

        public bool CompileForDebugging => false;

        /// <summary>A rule accepted before (by its bound source id) loads; else the add-in asks the user.</summary>
        public bool ApproveAssemblyLoad(ICollection<string> possiblyUnsafeItems, string boundSourceId)
        {
            m_unsafeItems = possiblyUnsafeItems.ToList();
            var rule = new RuleWithUnsafeItems(Rule, Document, possiblyUnsafeItems.ToList(), boundSourceId);
            bool approved = AcceptedRules.IsAccepted(Document, Rule, boundSourceId) || Central.Addin.ApproveUnsafeRuleItems(rule);
            Refused = !approved;
            return approved;
        }

        public IRuleErrorList GetErrorList() => m_errors;
        public int GetUserLineNum(int perspectiveLine) => m_code.UserLine(perspectiveLine);
        public bool ShowCompilerErrors => false;
        public void SetCompilerMessages(string errorMessages, string warningMessages, string title) => Central.Addin.ShowCompileErrors(errorMessages, warningMessages, title);
        public string CompileErrorDialogTitle(string codeName) => "Error in rule: " + codeName + ", in document: " + Document.DisplayName;
        public void FinishRuleExecution()
        {
        }
        public object GetiLogicVault() => CreateiLogicVault?.Invoke();

        #endregion

        /// <summary>Lets go of the rule's handlers (a rule's own events end with it).</summary>
        public void Detach()
        {
        }
    }
}
