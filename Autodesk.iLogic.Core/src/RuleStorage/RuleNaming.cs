namespace iLogic.RuleStorage
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Names for a document's rules: a free name for a new rule, a check of a name (a rule being renamed may keep
    /// its own), a name for a copy.
    /// </summary>
    public class RuleNaming
    {
        private readonly DocumentRuleList m_list;
        private readonly RuleInDocument m_rule;

        public RuleNaming(DocumentRuleList list) : this(list, null)
        {
        }

        public RuleNaming(DocumentRuleList list, RuleInDocument rule)
        {
            m_list = list;
            m_rule = rule;
        }

        public string AutoName()
        {
            for (int i = 0; ; i++)
            {
                string name = "Rule" + i.ToString(CultureInfo.InvariantCulture);
                if (!m_list.NameIsUsed(name))
                    return name;
            }
        }

        public bool CheckName(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || name.Trim() != name)
                return false;
            var other = m_list.GetRuleByName(name);
            return other == null || (m_rule != null && other.RefersToTheSameRule(m_rule));
        }

        /// <summary>"Name" becomes "Name (1)", "Name (1)" becomes "Name (2)", up to a free name.</summary>
        public string NameForCopy(string name)
        {
            string baseName = name;
            int open = name.LastIndexOf(" (", StringComparison.Ordinal);
            if (open > 0 && name.EndsWith(")", StringComparison.Ordinal) && int.TryParse(name.Substring(open + 2, name.Length - open - 3), out _))
                baseName = name.Substring(0, open);
            for (int i = 1; ; i++)
            {
                string copy = baseName + GenerateCopySuffix(i);
                if (!m_list.NameIsUsed(copy))
                    return copy;
            }
        }

        public static string GenerateCopySuffix(int number) => " (" + number.ToString(CultureInfo.InvariantCulture) + ")";
    }
}
