namespace Autodesk.iLogic.Core.Security
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;
    using global::iLogic;
    using global::iLogic.RuleStorage;
    using Inventor;
    using File = System.IO.File;

    /// <summary>
    /// The unsafe rules that the user accepted, each bound to the id of its sources (a changed rule is asked
    /// about again): a document's rule or the whole document in the document's attribute set
    /// "iLogicAcceptedRules"; an external rule, its folder, or anything everywhere in a per-user XML file.
    /// </summary>
    public static class AcceptedRules
    {
        private const string SetName = "iLogicAcceptedRules";
        private const string WholeDocument = "*";

        /// <summary>The per-user file (in the user's local application data unless set).</summary>
        public static string FileName { get; set; } = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "iLogic", "AcceptedRules.xml");

        /// <summary>The active project is accepted as a whole (the stand-in host has no projects).</summary>
        public static bool ActiveProjectIsAccepted => false;

        public static bool IsAccepted(Document doc, ILmiRule rule, string boundSourceId)
        {
            var set = doc.AttributeSets.get_NameIsUsed(SetName) ? doc.AttributeSets.get_Item(SetName) : null;
            if (set != null && (Holds(set, rule.Name, boundSourceId) || set.get_NameIsUsed(WholeDocument)))
                return true;
            var user = UserEntries();
            string file = (rule as LmiRuleInFile)?.FileName;
            if (string.IsNullOrEmpty(doc.FullFileName) && NewDocumentManager.TryGetTemplateFileInfo(doc.InternalName, out var template)
                && user.Contains(Entry(TemplateScope, template.TemplateFileName, template.ContentId)))
                return true;
            return user.Contains(Entry(AcceptedScope.Everywhere, string.Empty, boundSourceId))
                || (file != null && (user.Contains(Entry(AcceptedScope.ExternalRule, file, boundSourceId))
                    || user.Any(e => e.StartsWith(AcceptedScope.ExternalRuleFolder + "|", StringComparison.Ordinal) && file.StartsWith(e.Split('|')[1], StringComparison.OrdinalIgnoreCase))));
        }

        public static void StoreAcceptedScope(AcceptedScope scope, Document doc, RuleReference rule, string boundSourceId)
        {
            switch (scope)
            {
                case AcceptedScope.Rule:
                case AcceptedScope.File:
                    var set = doc.AttributeSets.get_NameIsUsed(SetName) ? doc.AttributeSets.get_Item(SetName) : doc.AttributeSets.Add(SetName);
                    string name = scope == AcceptedScope.File ? WholeDocument : rule.Name;
                    if (set.get_NameIsUsed(name))
                        set.get_Item(name).Value = boundSourceId;
                    else
                        set.Add(name, ValueTypeEnum.kStringType, boundSourceId);
                    break;
                case AcceptedScope.ExternalRule:
                    AddUserEntry(Entry(scope, ((ExternalRuleReference)rule).FilePath, boundSourceId));
                    break;
                case AcceptedScope.ExternalRuleFolder:
                    AddUserEntry(Entry(scope, Path.GetDirectoryName(((ExternalRuleReference)rule).FilePath), string.Empty));
                    break;
                case AcceptedScope.Everywhere:
                    AddUserEntry(Entry(scope, string.Empty, boundSourceId));
                    break;
            }
        }

        /// <summary>
        /// Accepts the rules of the documents made from a template (as long as the template stays the same): the
        /// acceptance of a rule in a new document that is not saved yet.
        /// </summary>
        public static void StoreTemplateFileAcceptance(TemplateFileInfo templateFileInfo) =>
            AddUserEntry(Entry(TemplateScope, templateFileInfo.TemplateFileName, templateFileInfo.ContentId));

        /// <summary>The file that keeps the hash of an accepted item of the scope (one file an item, beside the user's list).</summary>
        public static string GetHashFilePath(AcceptedScope scope, string path) =>
            Path.Combine(Path.GetDirectoryName(FileName), "Hashes", scope + "_" + Sha1Hex(Encoding.UTF8.GetBytes((path ?? string.Empty).ToLowerInvariant())) + ".hash");

        /// <summary>The id of a file's content (its hash).</summary>
        internal static string FileContentId(string path) => Sha1Hex(File.ReadAllBytes(path));

        internal static bool HasUserEntries(AcceptedScope scope) =>
            UserEntries().Any(e => e.StartsWith(scope + "|", StringComparison.Ordinal));

        private const string TemplateScope = "Template";

        private static string Sha1Hex(byte[] bytes)
        {
            using (var sha = System.Security.Cryptography.SHA1.Create())
                return string.Concat(sha.ComputeHash(bytes).Select(b => b.ToString("x2", System.Globalization.CultureInfo.InvariantCulture)));
        }

        private static bool Holds(AttributeSet set, string name, string id) =>
            set.get_NameIsUsed(name) && Convert.ToString(set.get_Item(name).Value) == id;

        private static string Entry(object scope, string path, string id) => scope + "|" + path + "|" + id;

        private static HashSet<string> UserEntries() =>
            File.Exists(FileName) ? new HashSet<string>(XDocument.Load(FileName).Root.Elements("Accepted").Select(e => e.Value)) : new HashSet<string>();

        private static void AddUserEntry(string entry)
        {
            var entries = UserEntries();
            entries.Add(entry);
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            new XDocument(new XElement("AcceptedRules", entries.Select(e => new XElement("Accepted", e)))).Save(FileName);
        }

        /// <summary>The per-user list's items of a scope (the security options show them).</summary>
        public static List<AcceptedItem> GetItems(AcceptedListScope listScope)
        {
            string prefix = ScopeOf(listScope) + "|";
            return UserEntries().Where(e => e.StartsWith(prefix, StringComparison.Ordinal))
                .Select(e => e.Split('|')[1]).Distinct()
                .Select(path => new AcceptedItem { Path = path, ReferenceFilePath = GetHashFilePath(ScopeOf(listScope), path) }).ToList();
        }

        /// <summary>The scope's items become the given ones (those gone are no longer accepted).</summary>
        public static void SetItems(AcceptedListScope listScope, IEnumerable<AcceptedItem> items)
        {
            string prefix = ScopeOf(listScope) + "|";
            var kept = new HashSet<string>(items.Select(i => i.Path), StringComparer.OrdinalIgnoreCase);
            var entries = UserEntries();
            entries.RemoveWhere(e => e.StartsWith(prefix, StringComparison.Ordinal) && !kept.Contains(e.Split('|')[1]));
            foreach (string path in kept.Where(p => !entries.Any(e => e.StartsWith(prefix + p + "|", StringComparison.OrdinalIgnoreCase))))
                entries.Add(Entry(ScopeOf(listScope), path, string.Empty));
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            new XDocument(new XElement("AcceptedRules", entries.Select(e => new XElement("Accepted", e)))).Save(FileName);
        }

        private static AcceptedScope ScopeOf(AcceptedListScope listScope)
        {
            switch (listScope)
            {
                case AcceptedListScope.Rules: return AcceptedScope.Rule;
                case AcceptedListScope.Documents: return AcceptedScope.File;
                case AcceptedListScope.Projects: return AcceptedScope.SecurityGroup;
                case AcceptedListScope.ExternalRules: return AcceptedScope.ExternalRule;
                case AcceptedListScope.ExternalRuleFolders: return AcceptedScope.ExternalRuleFolder;
                case AcceptedListScope.Global: return AcceptedScope.Everywhere;
                default: return AcceptedScope.None;
            }
        }
    }
}
