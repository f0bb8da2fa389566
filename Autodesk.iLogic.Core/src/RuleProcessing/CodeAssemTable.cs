namespace Autodesk.iLogic.Core
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using global::iLogic;
    using global::iLogic.RuleStorage;
    using Inventor;

    /// <summary>
    /// The compiled rules: for each rule (a document's rule, an external rule's file) the hash of the code that
    /// was compiled and the assembly loaded for it; a changed text compiles again.
    /// </summary>
    public class CodeAssemTable
    {
        private readonly Dictionary<string, KeyValuePair<string, string>> m_entries = new Dictionary<string, KeyValuePair<string, string>>();

        public int Count => m_entries.Count;

        internal static string KeyOf(ILmiRule rule, Document doc)
        {
            if (rule is LmiRuleInFile file)
                return "file:" + file.FileName.ToLowerInvariant();
            if (rule is RuleInDocument ruleInDoc)
                return "doc:" + RuntimeHelpers.GetHashCode(ruleInDoc.Document) + ":" + ruleInDoc.AttributeSet.Name;
            return "rule:" + RuntimeHelpers.GetHashCode(doc) + ":" + rule.Name;
        }

        /// <summary>The assembly compiled from that code, or null.</summary>
        public string Find(string key, string hash) =>
            m_entries.TryGetValue(key, out var entry) && entry.Key == hash ? entry.Value : null;

        public void Add(string key, string hash, string assemblyName) => Add(key, hash, assemblyName, new List<string>());

        /// <summary>The compiled code with the unsafe items that its security check found (and the user let load).</summary>
        public void Add(string key, string hash, string assemblyName, IList<string> unsafeItems)
        {
            m_entries[key] = new KeyValuePair<string, string>(hash, assemblyName);
            m_unsafeItems[key] = new List<string>(unsafeItems);
        }

        /// <summary>The unsafe items of the code compiled from that code, or null when that code is not compiled.</summary>
        public IList<string> FindUnsafeItems(string key, string hash) =>
            Find(key, hash) != null && m_unsafeItems.TryGetValue(key, out var items) ? items : null;

        public void Remove(ILmiRule rule) => m_entries.Remove(KeyOf(rule, null));

        public void RemoveAll(iLogicCentral central) => m_entries.Clear();

        /// <summary>Every rule compiles again at its next run (after the security settings changed).</summary>
        public void MarkForRemoveAll() => m_entries.Clear();

        private readonly Dictionary<string, List<string>> m_unsafeItems = new Dictionary<string, List<string>>();

        /// <summary>With no compiled rule left, the rules' domain is let go.</summary>
        public void UnloadIfEmpty(iLogicCentral central)
        {
            if (m_entries.Count == 0)
                central.DomainManager.UnloadOtherDomain();
        }
    }
}
