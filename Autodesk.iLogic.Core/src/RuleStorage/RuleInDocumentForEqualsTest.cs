namespace iLogic.RuleStorage
{
    using Inventor;

    /// <summary>
    /// What identifies a document rule (its document and its set) kept for a later comparison, when the rule
    /// object itself may have been read again or deleted.
    /// </summary>
    public class RuleInDocumentForEqualsTest
    {
        private readonly string m_setName;

        public RuleInDocumentForEqualsTest(RuleInDocument rule) : this(rule, System.Threading.Thread.CurrentThread.ManagedThreadId)
        {
        }

        /// <summary>The thread id names the thread on which the rule's document may be read (the host's main thread).</summary>
        public RuleInDocumentForEqualsTest(RuleInDocument rule, int mainThreadId)
        {
            Document = rule?.Document;
            m_setName = rule?.AttributeSet.Name;
            Name = rule?.Name;
        }

        public Document Document { get; }
        public string Name { get; }

        public bool Equals(RuleInDocument rule) => rule != null && rule.Document == Document && rule.AttributeSet.Name == m_setName;

        public override bool Equals(object obj) =>
            obj is RuleInDocumentForEqualsTest other ? other.Document == Document && other.m_setName == m_setName : Equals(obj as RuleInDocument);

        public override int GetHashCode() => (m_setName ?? string.Empty).GetHashCode();

        /// <summary>Two rules are the same: the same document rule (even when read again), or the same rule object.</summary>
        public static bool RulesAreEqual(ILmiRule rule1, ILmiRule rule2) =>
            rule1 is RuleInDocument inDocument ? new RuleInDocumentForEqualsTest(inDocument).Equals(rule2 as RuleInDocument) : rule1 == rule2;
    }
}
