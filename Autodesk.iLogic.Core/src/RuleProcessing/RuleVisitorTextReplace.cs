/*
 * Builds one literal regex from the find text, rewrites each visited rule's text with it, and
 * counts only rules whose text really changed; an empty or null find makes every visit a no-op.
 */
namespace iLogic
{
    using System.Text.RegularExpressions;
    using Inventor;

    /// <summary>
    /// Replaces a text in each rule visited but the one being edited (matching case and whole words as asked),
    /// and counts the rules that changed.
    /// </summary>
    public class RuleVisitorTextReplace : IRuleVisitor
    {
        private readonly string m_skipRuleName;
        private readonly Regex m_find;
        private readonly string m_replacement;

        public RuleVisitorTextReplace(string skipRuleName, string find, string replacement, bool matchCase, bool wholeWord)
        {
            m_skipRuleName = skipRuleName;
            string pattern = Regex.Escape(find ?? string.Empty);
            // The lookarounds reject a match next to a letter, digit or underscore, so "Width"
            // does not match inside "Width2".
            if (wholeWord)
                pattern = @"(?<![\w])" + pattern + @"(?![\w])";
            m_find = string.IsNullOrEmpty(find) ? null : new Regex(pattern, matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            m_replacement = replacement ?? string.Empty;
        }

        public int RulesChangedCount { get; private set; }

        public void VisitRule(ILmiRule rule, Document doc)
        {
            if (m_find == null || string.Equals(rule.Name, m_skipRuleName, System.StringComparison.OrdinalIgnoreCase))
                return;
            string text = rule.RuleText ?? string.Empty;
            // A match evaluator inserts the replacement literally, so a "$" in it is not read as a
            // group reference.
            string replaced = m_find.Replace(text, m => m_replacement);
            if (replaced == text)
                return;
            rule.RuleText = replaced;
            RulesChangedCount++;
        }
    }
}
