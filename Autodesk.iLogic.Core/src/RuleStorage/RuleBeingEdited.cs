namespace iLogic
{
    using System;
    using System.Linq;

    /// <summary>
    /// A rule open in the rule editor: its text and options as edited, kept apart from the rule until they are
    /// committed (the rule itself is only written then).
    /// </summary>
    public class RuleBeingEdited
    {
        private readonly string m_originalText;
        private readonly int m_originalFlags;

        public RuleBeingEdited(ILmiRule rule)
        {
            Rule = rule;
            RuleText = m_originalText = rule.RuleText ?? string.Empty;
            RuleOptions = new RuleOptions(rule.RuleOptions);
            m_originalFlags = RuleOptions.Flags;
        }

        /// <summary>The rule (another rule when a read-only external rule is saved to a new file: the edits go there).</summary>
        public ILmiRule Rule { get; set; }
        public string RuleText { get; set; }
        public RuleOptions RuleOptions { get; set; }

        public bool IsExternal => Rule is LmiRuleInFile;

        /// <summary>The external rule's file (null for a document's rule).</summary>
        public string Filename => (Rule as LmiRuleInFile)?.FileName;

        /// <summary>An external rule in one of the options' rule folders, which the ribbon shows as buttons with icons.</summary>
        public bool CanHaveRibbonIcons =>
            Filename != null && (Autodesk.iLogic.Core.iLogicCentral.Instance?.CommonSettings?.ExternalRuleDirs ?? new System.Collections.Generic.List<string>())
                .Any(dir => ExternalParsedRuleName.IsUnderFolder(Filename, dir));

        /// <summary>The text or the options differ from the rule's.</summary>
        public bool RuleChanged => Changed(StringComparison.Ordinal);

        /// <summary>Whether the edited text (compared as asked) or the options differ from what was read.</summary>
        public bool Changed(StringComparison comparison) =>
            !string.Equals(RuleText ?? string.Empty, m_originalText, comparison) || RuleOptions.Flags != m_originalFlags;

        /// <summary>Writes the edited text and options into the rule (a rule in a file is saved to it).</summary>
        public void CommitChanges()
        {
            if (!RuleChanged)
                return;
            Rule.RuleText = RuleText;
            Rule.RuleOptions = new RuleOptions(RuleOptions);
            (Rule as LmiRuleInFile)?.SaveToFile();
        }
    }
}
