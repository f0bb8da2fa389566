namespace Autodesk.iLogic.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::iLogic;
    using global::iLogic.RuleStorage;
    using Inventor;

    /// <summary>
    /// Collects the parameters that change while it is the core's current evaluation (a rule runs, values are
    /// set), then runs the document's rules that use them, each once; the rules that those runs trigger follow in
    /// the same way, in the browser's order, or by the parameter that changed first when the document asks for the
    /// older order (DocumentRuleOptions). A rule that does not fire on parameter changes, a suppressed rule and the
    /// rule that made the change are left out.
    /// </summary>
    public class TriggeredRuleEval : IDisposable
    {
        private readonly Document m_doc;
        private readonly List<string> m_changed = new List<string>();
        private readonly HashSet<string> m_ran = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public TriggeredRuleEval(Document doc)
        {
            m_doc = doc;
        }

        internal void ParameterChanged(Document doc, Parameter parameter)
        {
            if (doc == m_doc && !m_changed.Contains(parameter.Name))
                m_changed.Add(parameter.Name);
        }

        /// <summary>A running rule is not triggered again by its own changes.</summary>
        internal void Running(ILmiRule rule, Document doc)
        {
            if (doc == m_doc)
                m_ran.Add(rule.Name);
        }

        public void RunAllTriggered()
        {
            while (m_changed.Count > 0)
            {
                var changed = m_changed.ToList();
                m_changed.Clear();
                var rules = new DocumentRuleList(m_doc)
                    .Where(r => !r.Suppressed && !r.RuleOptions.DoNotFireOnParamChange && !m_ran.Contains(r.Name))
                    .Where(r => r.GetParamNames().Intersect(changed).Any())
                    .ToList();
                if (!new Autodesk.iLogic.Core.RuleStorage.DocumentRuleOptions(m_doc).PreferRunningInBrowserOrder)
                    rules = rules.OrderBy(r => changed.FindIndex(name => r.GetParamNames().Contains(name))).ToList();
                foreach (var rule in rules)
                {
                    m_ran.Add(rule.Name);
                    new RuleEditAndRun(m_doc).RuleEval(rule);
                }
            }
        }

        public void Dispose()
        {
            m_changed.Clear();
        }
    }
}
