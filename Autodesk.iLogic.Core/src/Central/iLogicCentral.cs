namespace Autodesk.iLogic.Core
{
    using System;
    using System.Threading;
    using Autodesk.iLogic.Automation;
    using Autodesk.iLogic.Core.EventsFireRules.Model;
    using Autodesk.iLogic.Core.ForRuleCode;
    using Autodesk.iLogic.Core.InventorEvents;
    using Autodesk.iLogic.Core.RuleProcessing;
    using Autodesk.iLogic.Core.UiBuilderStorage;
    using Autodesk.iLogic.Exec;
    using Autodesk.iLogic.Interfaces;
    using global::iLogic;
    using global::iLogic.InventorEvents;
    using Inventor;

    /// <summary>
    /// The core's one object, made by the add-in at its start: it holds the compiled rules, the rules' domain, the
    /// external rules, the running and delayed rules, the core's transactions, the shared variables, the event
    /// triggers (EventsConnector) and the automation API (ExternalApi: the automation object around the core's
    /// engine).
    /// </summary>
    public class iLogicCentral
    {
        /// <summary>The add-in's client id (its server's class id).</summary>
        public const string ClientIdString = "{3bdd8d79-2179-4b11-8a5a-257b1c0263ac}";

        private bool m_errorDisabled;

        public iLogicCentral(iLogicAddin addin, Application app)
        {
            Addin = addin;
            Application = app;
            ManagedThreadId = Thread.CurrentThread.ManagedThreadId;
            Instance = this;
            CodeTable = new CodeAssemTable();
            DomainManager = new OurDomainManager("iLogicRules");
            ExternalRules = new ExternalRuleManager(this);
            DelayedRuleRunner = new DelayedRuleRunner(this);
            GlobalRulesOnEventsManager = new GlobalRulesOnEventsManager();
            EventsConnector = new EventsConnector(this);
            ExternalApi = new iLogicAutomation(new Automation.AutomationEngine(this));
            CIP = new ParameterChangeCIP(this);
            TransactionEventsManager.Connect(app.TransactionManager.TransactionEvents);
            StandardObjectFactory.Creator = doc => new Automation.StandardObjectProvider(doc, this);
        }

        public static iLogicCentral Instance { get; private set; }

        public iLogicAddin Addin { get; }
        public Application Application { get; }
        public InventorServerObject InventorServerObject => Application as InventorServerObject;
        public int ManagedThreadId { get; }

        public CommonSettings CommonSettings { get; set; }
        public EventsConnector EventsConnector { get; }
        /// <summary>The add-in's user input events: told of each rule that runs.</summary>
        public UserInput UserInput { get; set; }
        public UiBuilderGlue UiBuilderGlue { get; set; }

        public CodeAssemTable CodeTable { get; }
        public OurDomainManager DomainManager { get; }
        public bool DomainManagerLoaded => DomainManager.OtherDomain != null;
        public ExternalRuleManager ExternalRules { get; }
        public RunningRulesList RunningRules { get; } = new RunningRulesList();
        public DelayedRuleRunner DelayedRuleRunner { get; }
        public TransactionIdCollection TransactionIds { get; } = new TransactionIdCollection();
        public TransactionEventsManager TransactionEventsManager { get; } = new TransactionEventsManager();
        public SharedVariables SharedVariables { get; } = new SharedVariables();
        public GlobalRulesOnEventsManager GlobalRulesOnEventsManager { get; }
        public RuleParamsCache RuleParamsCache { get; } = new RuleParamsCache();
        public RuleExceptionsLog RuleExceptionsLog { get; } = new RuleExceptionsLog();
        /// <summary>The usage record of parameters that forms change.</summary>
        public ParameterChangeCIP CIP { get; private set; }

        /// <summary>The automation API that the add-in hands out (its Automation).</summary>
        public IiLogicAutomation ExternalApi { get; }

        public bool RuleIsRunning { get; set; }
        public bool CallingFromOutside { get; set; }
        /// <summary>While set, parameter changes trigger no rules (all rules run in a pass of their own).</summary>
        public bool AutoRuleRunDisabled { get; set; }
        public bool RulesEnabled { get; set; } = true;
        public bool SilentOperation { get; set; }

        /// <summary>The evaluation that collects parameter changes while a rule runs or values are set.</summary>
        public TriggeredRuleEval CurrentRuleAndTriggered { get; set; }

        public event EventHandler<RuleErrorWithLineNumbersEventArgs> RuleExecutionError;
        public event EventHandler<RuleCompileErrorsEventArgs> RuleCompileErrors;
        public event EventHandler<ExternalRuleNotFoundEventArgs> ExternalRuleNotFoundError;

        internal void OnRuleCompileErrors(Document doc, ILmiRule rule, RuleEvalErrorList errors) =>
            RuleCompileErrors?.Invoke(this, new RuleCompileErrorsEventArgs(doc, rule, errors));

        internal void OnExternalRuleNotFound(Document doc, string ruleName) =>
            ExternalRuleNotFoundError?.Invoke(this, new ExternalRuleNotFoundEventArgs(doc, ruleName));

        internal void OnRuleExecutionError(Document doc, ILmiRule rule, Exception ex, RuntimeExceptionLineInfo lineInfo)
        {
            RuleExceptionsLog.Add(doc, rule, ex);
            RuleExecutionError?.Invoke(this, new RuleErrorWithLineNumbersEventArgs(doc, rule, ex, lineInfo));
        }

        /// <summary>After a rule that an event ran failed, the event triggers wait until the user acts again (this clears it).</summary>
        public void ClearErrorDisabling() => m_errorDisabled = false;

        /// <summary>Set when a rule that an event ran failed: events run no more rules until cleared.</summary>
        internal bool ErrorDisabled
        {
            get => m_errorDisabled;
            set => m_errorDisabled = value;
        }

        /// <summary>No dialogs: the core's silent operation, the host's, or the rule's own option.</summary>
        internal bool IsSilent(ILmiRule rule) =>
            SilentOperation || Application.SilentOperation || (rule != null && !rule.RuleOptions.NoisyOperation);

        public void RunningRules_Clear() => RunningRules.Clear();

        /// <summary>Every rule compiles again (its old assembly is not used), as after the security options changed.</summary>
        public void ClearLoadedRuleAssemblies()
        {
            CodeTable.MarkForRemoveAll();
            ExternalRules.ClearCompiledCode(r => true);
        }

        public void Deactivate()
        {
            EventsConnector.Detach();
            CodeTable.RemoveAll(this);
            ExternalRules.Clear();
            DomainManager.UnloadOtherDomain();
            if (Instance == this)
                Instance = null;
        }
    }
}
