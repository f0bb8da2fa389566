namespace Autodesk.iLogic.Core
{
    using System.Collections.Generic;
    using global::iLogic;

    /// <summary>
    /// The rules that are running now, the outermost first (a rule may run another).
    /// </summary>
    public class RunningRulesList
    {
        private readonly List<ILmiRule> m_rules = new List<ILmiRule>();

        public int Count => m_rules.Count;
        public void Add(ILmiRule rule) => m_rules.Add(rule);
        public void Remove(ILmiRule rule) => m_rules.Remove(rule);
        public bool Contains(ILmiRule rule) => m_rules.Contains(rule);
        public void Clear() => m_rules.Clear();
    }
}
