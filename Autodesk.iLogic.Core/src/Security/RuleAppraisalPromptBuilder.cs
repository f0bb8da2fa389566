/*
 * Builds the text of the query that asks an assistant to appraise a flagged rule: a request naming
 * the rule and its document, an optional untrusted-source line, a bulleted list of flagged items,
 * and the rule reference as JSON at the end.
 */
namespace Autodesk.iLogic.Core.Security
{
    using System.Collections.Generic;
    using System.Text;

    /// <summary>The query that asks the assistant to appraise an unsafe rule before the user lets it run.</summary>
    public static class RuleAppraisalPromptBuilder
    {
        public static string BuildPrompt(string ruleName, string documentNameExt, IList<string> unsafeItems, RuleAppraisalRuleReference ruleReference, bool isFromUntrustedSource)
        {
            var sb = new StringBuilder();
            sb.Append("Appraise whether the rule \"").Append(ruleName).Append("\" in \"").Append(documentNameExt)
              .AppendLine("\" is safe to run. Read its source through the reference below and explain what it does with the items that the security check flagged.");
            if (isFromUntrustedSource)
                sb.AppendLine("The rule comes from an untrusted source.");
            sb.AppendLine("Flagged items:");
            // A null list gives the heading with no items under it.
            foreach (string item in unsafeItems ?? new List<string>())
                sb.Append("- ").AppendLine(item);
            // ruleReference must not be null, since ToJson is called on it without a check.
            sb.Append("Rule reference: ").Append(ruleReference.ToJson());
            return sb.ToString();
        }
    }
}
