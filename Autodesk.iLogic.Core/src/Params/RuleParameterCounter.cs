namespace iLogic
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using iLogic.RuleStorage;
    using Inventor;

    /// <summary>
    /// Which rules of a document use which of its parameters (the names that the rule's text gives, as the rule
    /// class reads them), for the host's parameter dialog: each parameter with the rules that use it.
    /// </summary>
    public class RuleParameterCounter
    {
        private readonly InventorServerObject m_server;
        private readonly bool m_includeSuppressed;
        private readonly bool m_onlyTriggeringRules;
        private readonly SortedDictionary<string, List<string>> m_rulesForParameter = new SortedDictionary<string, List<string>>(StringComparer.Ordinal);

        /// <param name="includeSuppressed">Suppressed rules count too.</param>
        /// <param name="onlyTriggeringRules">Only rules that a change of the parameter runs count.</param>
        public RuleParameterCounter(InventorServerObject server, bool includeSuppressed, bool onlyTriggeringRules)
        {
            m_server = server;
            m_includeSuppressed = includeSuppressed;
            m_onlyTriggeringRules = onlyTriggeringRules;
        }

        public int ParameterCount => m_rulesForParameter.Count;

        public void GetUsedParams(Document doc)
        {
            m_rulesForParameter.Clear();
            if (doc == null)
                return;
            foreach (RuleInDocument rule in new DocumentRuleList(doc))
            {
                var options = rule.RuleOptions;
                if ((options.IsSuppressed && !m_includeSuppressed) || (m_onlyTriggeringRules && options.DoNotFireOnParamChange))
                    continue;
                foreach (var parameter in new RuleCode(rule.RuleText, options, doc).Parameters)
                {
                    if (!m_rulesForParameter.TryGetValue(parameter.Name, out var rules))
                        m_rulesForParameter[parameter.Name] = rules = new List<string>();
                    rules.Add(rule.Name);
                }
            }
        }

        /// <summary>Each parameter's name with the names of its rules (joined by ", ").</summary>
        public NameValueMap GetParameterNameRuleMap()
        {
            var map = (m_server as Application ?? Autodesk.iLogic.Core.iLogicCentral.Instance.Application).TransientObjects.CreateNameValueMap();
            foreach (var entry in m_rulesForParameter)
                map.Add(entry.Key, string.Join(", ", entry.Value));
            return map;
        }

        public void DebugPrintRulesForParameters()
        {
            foreach (var entry in m_rulesForParameter)
                Debug.WriteLine(entry.Key + ": " + string.Join(", ", entry.Value));
        }
    }
}
