/*
 * Holds the ordered rules of one trigger event and hands the whole list to a save callback after
 * every change. Each changing member goes through Change, which runs the edit and then calls the
 * callback with the event and the list itself. Two rules count as the same when both are external
 * or both are not and their names match ignoring case.
 */
namespace Autodesk.iLogic.Core.EventsFireRules
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.iLogic.Interfaces;

    /// <summary>
    /// The rules of one event of a document (or of the global list), in order; each change is written at once.
    /// </summary>
    public class TriggerRuleList : RulesOnOneTrigger, IEnumerable
    {
        private readonly System.Action<TriggerEvent, IEnumerable<TriggeredRule>> m_save;
        private readonly List<TriggeredRule> m_rules;

        /// <summary>
        /// The rules are copied into a new list, so later changes to the given sequence do not
        /// reach this one.
        /// </summary>
        internal TriggerRuleList(System.Action<TriggerEvent, IEnumerable<TriggeredRule>> save, TriggerEvent triggerEvent, IEnumerable<TriggeredRule> rules)
        {
            m_save = save;
            TriggerEvent = triggerEvent;
            m_rules = rules.ToList();
        }

        public TriggerEvent TriggerEvent { get; }
        public int Count => m_rules.Count;

        public TriggeredRule this[int index]
        {
            get => m_rules[index];
            set => Change(() => m_rules[index] = value);
        }

        public void Add(TriggeredRule triggeredRule) => Change(() => m_rules.Add(triggeredRule));
        public void Insert(int index, TriggeredRule triggeredRule) => Change(() => m_rules.Insert(index, triggeredRule));
        public void RemoveAt(int index) => Change(() => m_rules.RemoveAt(index));
        public bool Contains(TriggeredRule triggeredRule) => m_rules.Any(r => Same(r, triggeredRule));

        /// <summary>
        /// Returns how many rules were removed; the save runs even when none was.
        /// </summary>
        public int RemoveAll(TriggeredRule triggeredRule)
        {
            int removed = 0;
            Change(() => removed = m_rules.RemoveAll(r => Same(r, triggeredRule)));
            return removed;
        }

        /// <summary>
        /// Keeps the first of each set of same rules: for internal rules A, a, B it keeps A and B
        /// and returns true. ReplaceAll saves even when nothing was removed.
        /// </summary>
        public bool RemoveDuplicates()
        {
            var distinct = new List<TriggeredRule>();
            foreach (var rule in m_rules)
                if (!distinct.Any(r => Same(r, rule)))
                    distinct.Add(rule);
            bool any = distinct.Count < m_rules.Count;
            ReplaceAll(distinct.ToArray());
            return any;
        }

        public void ReplaceAll(TriggeredRule[] triggeredRules) => Change(() => { m_rules.Clear(); m_rules.AddRange(triggeredRules); });

        private static bool Same(TriggeredRule a, TriggeredRule b) =>
            a.IsExternal == b.IsExternal && string.Equals(a.RuleName, b.RuleName, System.StringComparison.OrdinalIgnoreCase);

        private void Change(System.Action change)
        {
            change();
            m_save(TriggerEvent, m_rules);
        }

        public IEnumerator GetEnumerator() => m_rules.GetEnumerator();
    }
}
