namespace Autodesk.iLogic.Core
{
    using System.Collections.Generic;
    using System.Threading;
    using global::iLogic;
    using Inventor;

    /// <summary>
    /// While delayed rule running is on (a form sets many values, automation batches changes), the rules that
    /// would run wait here, each once, and run when the mode ends.
    /// </summary>
    public class DelayedRuleRunner
    {
        private readonly iLogicCentral m_central;
        private readonly List<KeyValuePair<ILmiRule, Document>> m_waiting = new List<KeyValuePair<ILmiRule, Document>>();
        private int m_depth;

        public DelayedRuleRunner(iLogicCentral central)
        {
            m_central = central;
        }

        public bool InDelayedRuleRunningMode => m_depth > 0;

        /// <summary>The context that work posted to the add-in's thread goes to.</summary>
        public SynchronizationContext SynchronizationContext { get; private set; }

        public void UpdateSynchronizationContext() => SynchronizationContext = SynchronizationContext.Current;

        public void EnterDelayedRuleRunningMode() => m_depth++;

        public void ExitDelayedRuleRunningMode(bool runRules = true)
        {
            if (m_depth == 0 || --m_depth > 0)
                return;
            var waiting = new List<KeyValuePair<ILmiRule, Document>>(m_waiting);
            m_waiting.Clear();
            if (!runRules)
                return;
            foreach (var entry in waiting)
                new RuleVisitorRunner(m_central, null, entry.Value, true).VisitRule(entry.Key, entry.Value);
        }

        internal void Add(ILmiRule rule, Document doc)
        {
            foreach (var entry in m_waiting)
                if (entry.Value == doc && entry.Key.Name == rule.Name)
                    return;
            m_waiting.Add(new KeyValuePair<ILmiRule, Document>(rule, doc));
        }
    }
}
