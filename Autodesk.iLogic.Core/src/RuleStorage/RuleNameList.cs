namespace iLogic.RuleStorage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The names of a document's rules in their order; setting them (the same names in another order) reorders
    /// the rules.
    /// </summary>
    public class RuleNameList
    {
        private readonly DocumentRuleList m_list;

        internal RuleNameList(DocumentRuleList list)
        {
            m_list = list;
        }

        public IList<string> RuleNames
        {
            get => m_list.Select(r => r.Name).ToList();
            set
            {
                var byName = m_list.ToDictionary(r => r.Name, r => r.AttributeSet.Name, StringComparer.OrdinalIgnoreCase);
                if (value.Count != byName.Count || value.Any(n => !byName.ContainsKey(n)))
                    throw new ArgumentException("The names are not those of the document's rules.");
                m_list.SetNames = value.Select(n => byName[n]).ToList();
            }
        }
    }
}
