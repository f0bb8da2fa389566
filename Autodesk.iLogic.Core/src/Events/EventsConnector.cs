namespace Autodesk.iLogic.Core
{
    using Autodesk.iLogic.Core.EventsFireRules;
    using Autodesk.iLogic.Interfaces;
    using global::iLogic;
    using global::iLogic.RuleStorage;
    using Inventor;

    /// <summary>
    /// Hears the host's document events (new, open, save, close) and parameter changes, and runs the rules
    /// listed for the event in the document and in the global list, as the options' filter allows; a parameter
    /// change also runs the document's rules that use the parameter (TriggeredRuleEval).
    /// </summary>
    public class EventsConnector
    {
        private readonly iLogicCentral m_central;

        internal EventsConnector(iLogicCentral central)
        {
            m_central = central;
            ApplicationEvents = central.Application.ApplicationEvents;
            ApplicationEvents.OnNewDocument += OnNewDocument;
            ApplicationEvents.OnOpenDocument += OnOpenDocument;
            ApplicationEvents.OnSaveDocument += OnSaveDocument;
            ApplicationEvents.OnCloseDocument += OnCloseDocument;
            central.Application.ModelingEvents.OnParameterChange += OnParameterChange;
        }

        public ApplicationEvents ApplicationEvents { get; }

        /// <summary>The add-in's own event handlers (kept for the add-in).</summary>
        public object ExtraEvents { get; set; }

        internal bool RulesOnEventsEnabled { get; set; } = true;

        /// <summary>True when the document holds rules or event rules (its events are worth hearing).</summary>
        public bool VerifyDocHasiLogicObjects(Document doc) => new DocumentRuleList(doc).HasRules || new DocumentTriggers(doc).HasAnyRules;

        public void EnsureHandlersIfHasInterest(Document doc)
        {
        }

        internal void Detach()
        {
            ApplicationEvents.OnNewDocument -= OnNewDocument;
            ApplicationEvents.OnOpenDocument -= OnOpenDocument;
            ApplicationEvents.OnSaveDocument -= OnSaveDocument;
            ApplicationEvents.OnCloseDocument -= OnCloseDocument;
            m_central.Application.ModelingEvents.OnParameterChange -= OnParameterChange;
        }

        private void OnNewDocument(_Document doc, EventTimingEnum timing, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            if (timing == EventTimingEnum.kAfter)
                RunEventRules(doc, TriggerEvent.AfterDocumentNew);
        }

        private void OnOpenDocument(_Document doc, string fullDocumentName, EventTimingEnum timing, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            if (timing == EventTimingEnum.kAfter)
                RunEventRules(doc, TriggerEvent.AfterDocumentOpen);
        }

        private void OnSaveDocument(_Document doc, EventTimingEnum timing, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            RunEventRules(doc, timing == EventTimingEnum.kBefore ? TriggerEvent.BeforeDocumentSave : TriggerEvent.AfterDocumentSave);
        }

        private void OnCloseDocument(_Document doc, string fullDocumentName, EventTimingEnum timing, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            if (timing == EventTimingEnum.kBefore)
                RunEventRules(doc, TriggerEvent.BeforeDocumentClose);
        }

        private void OnParameterChange(_Document doc, Parameter parameter, EventTimingEnum timing, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            if (timing != EventTimingEnum.kAfter || !m_central.RulesEnabled)
                return;
            var current = m_central.CurrentRuleAndTriggered;
            if (current != null)
            {
                current.ParameterChanged(doc, parameter);
                return;
            }
            if (!m_central.AutoRuleRunDisabled)
            {
                using (var eval = new TriggeredRuleEval(doc))
                {
                    m_central.CurrentRuleAndTriggered = eval;
                    try
                    {
                        eval.ParameterChanged(doc, parameter);
                        eval.RunAllTriggered();
                    }
                    finally
                    {
                        m_central.CurrentRuleAndTriggered = null;
                    }
                }
            }
            RunEventRules(doc, parameter.ParameterType == ParameterTypeEnum.kUserParameter ? TriggerEvent.AfterAnyUserParameterChange : TriggerEvent.AfterAnyModelParameterChange);
        }

        /// <summary>Whether the options let the event run rules.</summary>
        internal bool Allows(TriggerEvent triggerEvent)
        {
            var settings = m_central.CommonSettings;
            if (!RulesOnEventsEnabled || (settings != null && !settings.RulesOnEventsEnabled))
                return false;
            switch (settings?.RulesOnEventsFilter ?? RulesOnEventsFilter.AllowAll)
            {
                case RulesOnEventsFilter.AllowOnlyAIE: return triggerEvent != TriggerEvent.AfterDocumentOpen;
                case RulesOnEventsFilter.AllowOnlyiLogicReservedNameAIE: return false;
                default: return true;
            }
        }

        private void RunEventRules(Document doc, TriggerEvent triggerEvent)
        {
            if (!m_central.RulesEnabled || m_central.ErrorDisabled || !Allows(triggerEvent))
                return;
            var runner = new RuleVisitorRunner(m_central, null, doc, false);
            foreach (TriggeredRule triggered in (System.Collections.IEnumerable)new DocumentTriggers(doc)[triggerEvent])
            {
                ILmiRule rule = triggered.IsExternal
                    ? m_central.ExternalRules.FindOrAddRuleByPartialPath(triggered.RuleName, doc, m_central.InventorServerObject)
                    : (ILmiRule)new DocumentRuleList(doc).GetRuleByName(triggered.RuleName);
                Run(runner, rule, doc);
            }
            foreach (string path in m_central.GlobalRulesOnEventsManager.GetRules(triggerEvent))
                Run(runner, m_central.ExternalRules.FindOrAddRuleByPartialPath(path, doc, m_central.InventorServerObject), doc);
        }

        private void Run(RuleVisitorRunner runner, ILmiRule rule, Document doc)
        {
            if (rule == null || m_central.ErrorDisabled)
                return;
            runner.VisitRule(rule, doc);
            if (runner.LastStatus.status == iLogicStatus.RuntimeError || runner.LastStatus.status == iLogicStatus.CompileError)
                m_central.ErrorDisabled = true;
        }
    }
}
