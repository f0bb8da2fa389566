namespace iLogic
{
    using System;
    using Autodesk.iLogic.Core;
    using Autodesk.iLogic.Core.InventorEvents;
    using Inventor;

    /// <summary>
    /// Runs the rules that a traversal visits: a suppressed rule is skipped; while rule running is delayed and the
    /// run is not immediate, the rule waits in the delayed runner.
    /// </summary>
    public class RuleVisitorRunner : IRuleVisitor
    {
        private readonly iLogicCentral m_central;
        private readonly NameValueMap m_arguments;

        /// <summary>Told before a rule runs, so that an editor holding the rule's unsaved text saves it first.</summary>
        public static event EventHandler<RuleSavedCheckEventArgs> RuleSavedCheck;

        public RuleVisitorRunner(iLogicCentral central, NameValueMap arguments, Document doc, bool runImmediately)
        {
            m_central = central;
            m_arguments = arguments;
            RunImmediately = runImmediately;
        }

        public bool RunImmediately { get; set; }

        /// <summary>The status of the last rule run.</summary>
        public RuleEvalStatus LastStatus { get; private set; } = new RuleEvalStatus();

        public void VisitRule(ILmiRule rule, Document doc)
        {
            if (rule.Suppressed)
            {
                LastStatus = new RuleEvalStatus(iLogicStatus.Suppressed);
                return;
            }
            if (!RunImmediately && m_central.DelayedRuleRunner.InDelayedRuleRunningMode)
            {
                m_central.DelayedRuleRunner.Add(rule, doc);
                return;
            }
            RuleSavedCheck?.Invoke(this, new RuleSavedCheckEventArgs(doc, rule));
            LastStatus = new RuleEditAndRun(doc).RuleEval(rule, m_arguments);
        }
    }
}
