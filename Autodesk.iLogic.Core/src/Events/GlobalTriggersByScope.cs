namespace Autodesk.iLogic.Core.EventsFireRules
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.iLogic.Core.EventsFireRules.Model;
    using Autodesk.iLogic.Interfaces;

    /// <summary>
    /// The global event triggers by scope (011's GlobalEventTriggers). The core keeps one list, of external rules, for
    /// documents of every kind (GlobalRulesOnEventsManager): that list is the scope AllDocuments; the other scopes hold
    /// no rules, and a change to one of them is refused.
    /// </summary>
    public class GlobalTriggersByScope : GlobalEventTriggers
    {
        /// <summary>Why a scope other than AllDocuments takes no rules.</summary>
        public const string ScopeNotKept = "The global event triggers are kept for all documents only (scope AllDocuments).";

        private readonly GlobalRulesOnEventsManager m_manager;

        public GlobalTriggersByScope(GlobalRulesOnEventsManager manager)
        {
            m_manager = manager;
        }

        public RulesOnAllTriggers this[EventTriggerScope scope] => new ScopeTriggers(scope == EventTriggerScope.AllDocuments ? m_manager : null);

        private class ScopeTriggers : RulesOnAllTriggers
        {
            private readonly GlobalRulesOnEventsManager m_manager;

            internal ScopeTriggers(GlobalRulesOnEventsManager manager)
            {
                m_manager = manager;
            }

            public RulesOnOneTrigger this[TriggerEvent triggerEvent]
            {
                get => new TriggerRuleList(Save, triggerEvent, Names(triggerEvent).Select(n => (TriggeredRule)new TriggeredRuleName(n, true)));
                set => Save(triggerEvent, Enumerable.Range(0, value.Count).Select(i => value[i]));
            }

            private IList<string> Names(TriggerEvent triggerEvent) => m_manager?.GetRules(triggerEvent) ?? new List<string>();

            private void Save(TriggerEvent triggerEvent, IEnumerable<TriggeredRule> rules)
            {
                if (m_manager == null)
                    throw new NotSupportedException(ScopeNotKept);
                m_manager.SetRules(triggerEvent, rules.Select(r => r.RuleName));
            }

            public bool HasRulesForTrigger(TriggerEvent triggerEvent) => Names(triggerEvent).Count > 0;

            public bool HasAnyRules => Enum.GetValues(typeof(TriggerEvent)).Cast<TriggerEvent>().Any(HasRulesForTrigger);

            public bool RemoveRulesForTrigger(TriggerEvent triggerEvent)
            {
                if (!HasRulesForTrigger(triggerEvent))
                    return false;
                Save(triggerEvent, Enumerable.Empty<TriggeredRule>());
                return true;
            }
        }
    }
}
