namespace Autodesk.iLogic.Core.Security
{
    using System.Collections.Generic;
    using System.Linq;
    using global::iLogic;
    using Inventor;

    /// <summary>
    /// A rule that the rule compiler found unsafe items in (P/Invoke, COM, remote references), as the add-in's
    /// approval dialog is asked about it: the rule, its document, the items, and the id of its sources that an
    /// acceptance is bound to.
    /// </summary>
    public class RuleWithUnsafeItems
    {
        private const string RemoteMarker = "remote";

        public RuleWithUnsafeItems(ILmiRule rule, Document document, List<string> unsafeItems, string boundSourceId)
        {
            Rule = rule is LmiRuleInFile file ? new ExternalRuleReference(file.Name, file.FileName) : new RuleReference(rule.Name);
            Document = document;
            UnsafeItems = unsafeItems;
            ContentBoundSourceCodeId = boundSourceId;
            SourceCodeId = boundSourceId;
            RemoteAssemblyOriginDetails = unsafeItems.Where(i => i.IndexOf(RemoteMarker, System.StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }

        public RuleReference Rule { get; }
        public Document Document { get; }
        public List<string> UnsafeItems { get; }
        public string SourceCodeId { get; }
        public string ContentBoundSourceCodeId { get; }
        public IList<string> RemoteAssemblyOriginDetails { get; }
        public bool RuleIsExternal => Rule is ExternalRuleReference;
        public bool IsFromUntrustedSource => RemoteAssemblyOriginDetails.Count > 0;

        /// <summary>The approval is asked before the rule is complete (no acceptance is stored then).</summary>
        public bool PreliminaryOnly { get; set; }

        /// <summary>The rule can only be refused (the security mode lets no unsafe rule load).</summary>
        public bool RefusalOnly => Autodesk.iLogic.Common.Configuration.SecurityModeSite.Mode == Autodesk.iLogic.Common.Configuration.ResolvedSecurityMode.HighSecurity;
    }
}
