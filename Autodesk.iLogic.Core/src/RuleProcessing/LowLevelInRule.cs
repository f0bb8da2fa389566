/*
 * Lets rule code run a rule of the held document by name, or an external rule by path, with
 * optional arguments. Each call builds its own RuleVisitorRunner for the document, visits the one
 * rule, and returns the status the runner last recorded.
 */
namespace iLogic
{
    using iLogic.RuleStorage;
    using Autodesk.iLogic.Core;
    using Inventor;

    /// <summary>
    /// iLogicVb in rule code: runs another rule of the document, or an external rule, with arguments.
    /// </summary>
    public class LowLevelInRule
    {
        private readonly Document m_doc;
        private readonly iLogicCentral m_central;

        public LowLevelInRule(Document doc, iLogicCentral central)
        {
            m_doc = doc;
            m_central = central;
        }

        /// <summary>Set by a rule that wants its document updated when it ends.</summary>
        public bool UpdateWhenDone { get; set; }

        /// <summary>
        /// Runs the rule with no arguments, passing null for the map.
        /// </summary>
        public int RunRule(string ruleName) => RunRule(ruleName, null);

        public int RunRule(string ruleName, NameValueMap arguments)
        {
            var rule = new DocumentRuleList(m_doc).GetRuleByName(ruleName);
            // An unknown name raises ArgumentException rather than returning a status, so the
            // calling rule stops unless it catches it.
            if (rule == null)
                throw new System.ArgumentException("iLogicVb.RunRule: No rule named \"" + ruleName + "\" was found.");
            var runner = new RuleVisitorRunner(m_central, arguments, m_doc, true);
            runner.VisitRule(rule, m_doc);
            return runner.LastStatus.status;
        }

        public int RunExternalRule(string ruleName) => RunExternalRule(ruleName, null);

        public int RunExternalRule(string ruleName, NameValueMap arguments)
        {
            // The external rule is found (or added) from a partial path; when none results,
            // ArgumentException carries the manager's message.
            var rule = m_central.ExternalRules.FindOrAddRuleByPartialPath(ruleName, m_doc, m_central.InventorServerObject)
                ?? throw new System.ArgumentException(ExternalRuleManager.CannotFindRuleFileMessage("iLogicVb.RunExternalRule", ruleName));
            var runner = new RuleVisitorRunner(m_central, arguments, m_doc, true);
            runner.VisitRule(rule, m_doc);
            // Gives the numeric status of the run that the runner recorded last.
            return runner.LastStatus.status;
        }
    }
}
