namespace iLogic
{
    using System.Collections;
    using Autodesk.iLogic.Core.Automation;
    using Inventor;

    /// <summary>The rules of a document's list as the automation API hands them out (one iLogicRule each, in order).</summary>
    public class RuleEnumerable : IEnumerable
    {
        private readonly RuleStorage.DocumentRuleList m_list;

        public RuleEnumerable(RuleStorage.DocumentRuleList list, InventorServerObject server)
        {
            m_list = list;
        }

        public IEnumerator GetEnumerator()
        {
            foreach (RuleStorage.RuleInDocument rule in m_list)
                yield return new RuleForAutomation(rule);
        }
    }
}
