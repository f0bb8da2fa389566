namespace Autodesk.iLogic.Core.Security
{
    using System.Collections.Generic;
    using Autodesk.iLogic.Core.Automation;
    using Autodesk.iLogic.Interfaces;
    using global::iLogic;

    /// <summary>
    /// The core's rule security checker (registered by the add-in in 011's RuleSecurityCheckerSite): a rule whose
    /// current code is compiled answers with the unsafe items that its compile's check found; otherwise it must be
    /// compiled first.
    /// </summary>
    public class RuleSecurityCheckerImpl : RuleSecurityChecker
    {
        public RuleSecurityCheckerResult CheckRule(iLogicRule rule)
        {
            var ruleInDoc = (rule as RuleForAutomation)?.Rule;
            return ruleInDoc == null ? null : Check(new RuleEvalContainer(ruleInDoc, ruleInDoc.Document, null));
        }

        public RuleSecurityCheckerResult CheckExternalRule(string ruleName)
        {
            var central = iLogicCentral.Instance;
            var rule = central.ExternalRules.FindOrAddRule(ruleName)
                ?? central.ExternalRules.FindOrAddRuleByPartialPath(ruleName, central.Application.ActiveDocument, central.InventorServerObject);
            return rule == null ? null : Check(new RuleEvalContainer(rule, central.Application.ActiveDocument, null));
        }

        private static RuleSecurityCheckerResult Check(RuleEvalContainer container)
        {
            var (key, hash) = container.CurrentCode();
            var items = iLogicCentral.Instance.CodeTable.FindUnsafeItems(key, hash);
            return new Result(items == null, items ?? new List<string>());
        }

        private sealed class Result : RuleSecurityCheckerResult
        {
            internal Result(bool compileRequired, IList<string> issues)
            {
                CompileRequired = compileRequired;
                SecurityIssues = issues;
            }

            public bool CompileRequired { get; }
            public IList<string> SecurityIssues { get; }
        }
    }
}
