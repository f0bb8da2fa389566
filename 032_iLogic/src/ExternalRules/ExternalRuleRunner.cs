using Autodesk.iLogic.Core;
using Inventor;
using Autodesk.iLogic.Core.EventsFireRules.Model;
using Autodesk.iLogic.Core.EventsFireRules;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.CommonUI;
using iLogic.Security;

namespace iLogic.ExternalRules
{
    internal class ExternalRuleRunner
    {
        internal static void RunRule(string rulePath, Document doc)
        {
            var externalRules = StandardAddInServer.Instance.ExternalRules;
            var rule = externalRules.FindOrAddRule(rulePath);
            if (rule == null)
                return;

            RunRule(rule, doc);
        }

        internal static void RunRule(LmiRuleInFile rule, Document doc)
        {
            // RuleRunManually must be set before running the rule to prevent showing the approval dialog in RuleVisitorRunner.VisitRule
            ApprovalDialogController.RuleRunManually = rule;
            try
            {
                // Rules with no assembly name are evaluated as source; the others run through the
                // visitor.
                if (string.IsNullOrEmpty(rule.AssemblyName))
                {
                    var runner = new RuleEditAndRun(doc);
                    runner.RuleEval(rule);
                }
                else
                {
                    var ruleRunner = new RuleVisitorRunner(iLogicCentral.Instance, null, doc, false)
                    {
                        RunImmediately = true // An external rule may be manually run (rule browser or parameter control) or from an event like SelectionChanged.
                    };

                    ruleRunner.VisitRule(rule, doc);
                }
            }
            finally
            {
                ApprovalDialogController.RuleRunManually = null;
            }

            // Runs only when the rule did not throw.
            iLogicCentral.Instance.ClearErrorDisabling();
        }
    }
}
