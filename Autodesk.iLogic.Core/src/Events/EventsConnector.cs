/*
 * Subscribes to the host's new, open, save and close document events and to its parameter change
 * event. For each event it runs the rules listed in the document, then the paths in the global
 * list of external rules, if the options allow. It tracks which open documents hold rules and
 * connects ExtraEvents only while at least one does. A parameter change first goes to a
 * TriggeredRuleEval published in CurrentRuleAndTriggered, so changes made while that is set only
 * report to it. Detach must undo the constructor's subscriptions.
 */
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
    public class EventsConnector : myApplicationEvents
    {
        private readonly iLogicCentral m_central;

        internal EventsConnector(iLogicCentral central)
        {
            m_central = central;
            // Kept so that Detach removes the handlers from the same events object the constructor
            // added them to.
            ApplicationEvents = central.Application.ApplicationEvents;
            ApplicationEvents.OnNewDocument += OnNewDocument;
            ApplicationEvents.OnOpenDocument += OnOpenDocument;
            ApplicationEvents.OnSaveDocument += OnSaveDocument;
            ApplicationEvents.OnCloseDocument += OnCloseDocument;
            central.Application.ModelingEvents.OnParameterChange += OnParameterChange;
        }

        public ApplicationEvents ApplicationEvents { get; }

        /// <summary>The add-in's own event handlers: connected while an open document holds rules or event rules.</summary>
        public global::iLogic.InventorEvents.InventorEventsAggregator ExtraEvents { get; set; }

        /// <summary>
        /// The connector's own switch, checked by Allows before the options' setting; it starts as
        /// true.
        /// </summary>
        internal bool RulesOnEventsEnabled { get; set; } = true;

        /// <summary>
        /// The open documents known to hold rules or event rules; whether its count is above zero
        /// decides whether ExtraEvents are connected.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<Document> m_docsWithiLogic = new System.Collections.Generic.HashSet<Document>();
        /// <summary>
        /// Records whether AddHandlers has been called, so handlers are added or removed only when
        /// that state changes and never twice.
        /// </summary>
        private bool m_extraEventsConnected;

        /// <summary>True when the document holds rules or event rules (its events are worth hearing); the add-in's handlers follow.</summary>
        public bool VerifyDocHasiLogicObjects(Document doc)
        {
            // The document is rechecked on each call, so a document that has lost its rules leaves
            // the set and may let the handlers disconnect.
            bool has = DocOfInterest.DocumentHasiLogic(doc);
            if (has)
                m_docsWithiLogic.Add(doc);
            else
                m_docsWithiLogic.Remove(doc);
            UpdateExtraEvents();
            return has;
        }

        /// <summary>Connects the add-in's handlers when the document (with new rules, say) holds iLogic objects.</summary>
        public void EnsureHandlersIfHasInterest(Document doc) => VerifyDocHasiLogicObjects(doc);

        private void UpdateExtraEvents()
        {
            bool wanted = m_docsWithiLogic.Count > 0;
            // Without an aggregator, the flag stays false and connects on a later update. Example:
            // a second document with rules keeps the count above zero and adds no handlers again.
            if (ExtraEvents == null || wanted == m_extraEventsConnected)
                return;
            if (wanted)
                ExtraEvents.AddHandlers();
            else
                ExtraEvents.RemoveHandlers();
            m_extraEventsConnected = wanted;
        }

        /// <summary>A document of the old format has its rules moved (by the add-in's migrator) when it opens.</summary>
        private void MigrateIfRequired(Document doc)
        {
            // Without a migrator, documents are used as they are.
            var migrator = m_central.Addin.DocumentMigrator;
            if (migrator != null && migrator.RequiresMigration(doc))
                migrator.MigrateDocument(doc);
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
            // Only the after timing is acted on; the before call just reports the event as not
            // handled.
            if (timing != EventTimingEnum.kAfter)
                return;
            // The new document is registered with the security manager before its new-document
            // rules run.
            Security.NewDocumentManager.DocumentCreated(doc, context);
            VerifyDocHasiLogicObjects(doc);
            RunEventRules(doc, TriggerEvent.AfterDocumentNew);
        }

        private void OnOpenDocument(_Document doc, string fullDocumentName, EventTimingEnum timing, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            if (timing != EventTimingEnum.kAfter)
                return;
            // Migration comes first so that the check below counts the moved rules and the open
            // rules can find them.
            MigrateIfRequired(doc);
            VerifyDocHasiLogicObjects(doc);
            // While the host updates documents that it opens silently, their open rules wait for the open to end.
            if (m_central.UserInput?.WithinUpdateDuringOpen == true)
                m_pendingOpens.Add(doc);
            else
                RunEventRules(doc, TriggerEvent.AfterDocumentOpen);
        }

        private readonly System.Collections.Generic.List<Document> m_pendingOpens = new System.Collections.Generic.List<Document>();

        /// <summary>Runs the open rules of the documents that opened during a silent open's update.</summary>
        public void ProcessPendingOpens()
        {
            // The list is copied and cleared first, so documents that open while these rules run
            // wait for the next call instead of changing the list being walked.
            var pending = new System.Collections.Generic.List<Document>(m_pendingOpens);
            m_pendingOpens.Clear();
            foreach (Document doc in pending)
                RunEventRules(doc, TriggerEvent.AfterDocumentOpen);
        }

        private void OnSaveDocument(_Document doc, EventTimingEnum timing, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            // The before timing runs the before-save list; every other timing runs the after-save
            // list.
            RunEventRules(doc, timing == EventTimingEnum.kBefore ? TriggerEvent.BeforeDocumentSave : TriggerEvent.AfterDocumentSave);
        }

        private void OnCloseDocument(_Document doc, string fullDocumentName, EventTimingEnum timing, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            if (timing == EventTimingEnum.kBefore)
            {
                // The before-close rules run while the document is still open.
                RunEventRules(doc, TriggerEvent.BeforeDocumentClose);
            }
            else if (timing == EventTimingEnum.kAfter)
            {
                Security.NewDocumentManager.Forget(doc);
                // Only a document that was counted can change whether ExtraEvents stay connected.
                if (m_docsWithiLogic.Remove(doc))
                    UpdateExtraEvents();
            }
            // Listeners hear every timing, after the rules and bookkeeping above.
            InventorEvents.OnCloseDocumentWrapper.Raise(doc, fullDocumentName, timing);
        }

        private void OnParameterChange(_Document doc, Parameter parameter, EventTimingEnum timing, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            if (timing != EventTimingEnum.kAfter || !m_central.RulesEnabled)
                return;
            var current = m_central.CurrentRuleAndTriggered;
            // A rule run is already under way, so the change is handed to it and neither triggered
            // rules nor event rules start here.
            if (current != null)
            {
                current.ParameterChanged(doc, parameter);
                return;
            }
            if (!m_central.AutoRuleRunDisabled)
            {
                // The evaluator is published in CurrentRuleAndTriggered while it runs, so
                // parameter changes that its rules cause come back through the branch above
                // instead of nesting. The finally block clears it even if a rule throws.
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
            // This runs even when automatic rule runs are disabled. Example: a user parameter
            // change runs the AfterAnyUserParameterChange rules, and any other parameter type runs
            // the AfterAnyModelParameterChange rules.
            RunEventRules(doc, parameter.ParameterType == ParameterTypeEnum.kUserParameter ? TriggerEvent.AfterAnyUserParameterChange : TriggerEvent.AfterAnyModelParameterChange);
        }

        /// <summary>Whether the options let the event run rules.</summary>
        internal bool Allows(TriggerEvent triggerEvent)
        {
            var settings = m_central.CommonSettings;
            // Both the connector's switch and the options' switch must be on; missing options
            // count as on.
            if (!RulesOnEventsEnabled || (settings != null && !settings.RulesOnEventsEnabled))
                return false;
            // Example: with AllowOnlyAIE, every event except AfterDocumentOpen may run rules;
            // AllowOnlyiLogicReservedNameAIE allows none; missing options allow all events.
            switch (settings?.RulesOnEventsFilter ?? RulesOnEventsFilter.AllowAll)
            {
                case RulesOnEventsFilter.AllowOnlyAIE: return triggerEvent != TriggerEvent.AfterDocumentOpen;
                case RulesOnEventsFilter.AllowOnlyiLogicReservedNameAIE: return false;
                default: return true;
            }
        }

        private void RunEventRules(Document doc, TriggerEvent triggerEvent)
        {
            // Once ErrorDisabled is set by an earlier failure, no event rules run.
            if (!m_central.RulesEnabled || m_central.ErrorDisabled || !Allows(triggerEvent))
                return;
            // One runner serves both the document list and the global list, so both report through
            // the same LastStatus.
            var runner = new RuleVisitorRunner(m_central, null, doc, false);
            // Document rules run before the global ones; an external entry is looked up by path,
            // and an internal one by name among the document's rules.
            foreach (TriggeredRule triggered in (System.Collections.IEnumerable)new DocumentTriggers(doc)[triggerEvent])
            {
                ILmiRule rule = triggered.IsExternal
                    ? FindExternalRule(triggered.RuleName, doc)
                    : new DocumentRuleList(doc).GetRuleByName(triggered.RuleName);
                Run(runner, rule, doc);
            }
            // Each global entry is treated as an external rule path.
            foreach (string path in m_central.GlobalRulesOnEventsManager.GetRules(triggerEvent))
                Run(runner, FindExternalRule(path, doc), doc);
        }

        /// <summary>The external rule of the path; a missing file is told (ExternalRuleNotFoundError).</summary>
        private ILmiRule FindExternalRule(string path, Document doc)
        {
            var rule = m_central.ExternalRules.FindOrAddRuleByPartialPath(path, doc, m_central.InventorServerObject);
            // A missing rule is reported rather than thrown, and Run skips the null.
            if (rule == null)
                m_central.OnExternalRuleNotFound(doc, path);
            return rule;
        }

        private void Run(RuleVisitorRunner runner, ILmiRule rule, Document doc)
        {
            // Checked before each rule, so the first compile or runtime error stops the rest of
            // the event's rules.
            if (rule == null || m_central.ErrorDisabled)
                return;
            runner.VisitRule(rule, doc);
            // Setting ErrorDisabled makes RunEventRules and this method skip every later rule
            // until the flag is reset.
            if (runner.LastStatus.status == iLogicStatus.RuntimeError || runner.LastStatus.status == iLogicStatus.CompileError)
                m_central.ErrorDisabled = true;
        }
    }
}
