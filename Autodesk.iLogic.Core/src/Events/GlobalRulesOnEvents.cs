namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.iLogic.Interfaces;

    /// <summary>The global event rules as read: for each event, the paths of the external rules that it runs, in order.</summary>
    public class GlobalRulesOnEvents
    {
        private readonly Dictionary<TriggerEvent, List<string>> m_rules = new Dictionary<TriggerEvent, List<string>>();

        /// <summary>The event's rules (an empty list when it has none).</summary>
        public List<string> this[TriggerEvent triggerEvent]
        {
            get => m_rules.TryGetValue(triggerEvent, out var rules) ? rules : m_rules[triggerEvent] = new List<string>();
            set => m_rules[triggerEvent] = value;
        }

        public IEnumerable<TriggerEvent> Events => m_rules.Keys.ToList();
    }
}
