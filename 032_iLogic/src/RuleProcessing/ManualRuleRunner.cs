/*
 * Runs a single rule by hand on one document, but only when the rule is a RuleInDocument. The rule
 * is visited by a RuleVisitorRunner set to run immediately. While it runs, the approval controller
 * holds it as the manually run rule.
 */
using iLogic.RuleStorage;
using Inventor;
using Autodesk.iLogic.Core;


namespace iLogic.RuleProcessing
{
	class ManualRuleRunner
	{
		Document    _doc;

		internal ManualRuleRunner(Document doc)
		{
			_doc = doc;
		}

		/// <summary>
		/// Runs the provided rule, dispatching to RunInternalRule as appropriate for the Rule subtype.
		/// </summary>
		internal void RunRule(ILmiRule rule)
		{

			// Any other rule type is ignored without notice.
			if (rule is RuleInDocument)
				RunInternalRule(rule);
		}

		void RunInternalRule(ILmiRule rule)
		{
			iLogic.Security.ApprovalDialogController.RuleRunManually = rule;
			iLogicCentral centralObject = iLogicCentral.Instance;
			try
            {
				RuleVisitorRunner positionRunner = new RuleVisitorRunner(centralObject, null, _doc, false) { RunImmediately = true };
				positionRunner.VisitRule(rule, _doc);

				// Reached only if the visit does not throw.
				centralObject.ClearErrorDisabling();
			}
			finally
            {
				// Cleared in finally, so a throwing rule does not stay marked as manually run.
				iLogic.Security.ApprovalDialogController.RuleRunManually = null;
			}
		}

		internal static void RunRuleOnDocument(Document doc, ILmiRule rule)
		{
			ManualRuleRunner runner = new ManualRuleRunner(doc);

			runner.RunRule(rule);
		}
	}
}
