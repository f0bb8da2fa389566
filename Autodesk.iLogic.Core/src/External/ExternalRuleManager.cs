namespace iLogic
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Autodesk.iLogic.Core;
    using Inventor;
    using File = System.IO.File;

    /// <summary>
    /// The external rules in use, one object a file; their compiled code goes when they are removed or cleared.
    /// </summary>
    public class ExternalRuleManager
    {
        private readonly iLogicCentral m_central;
        private readonly Dictionary<string, LmiRuleInFile> m_rules = new Dictionary<string, LmiRuleInFile>(StringComparer.OrdinalIgnoreCase);

        public ExternalRuleManager(iLogicCentral central)
        {
            m_central = central;
        }

        /// <summary>The rule of that file (read again from the file), or null when there is no such file.</summary>
        public LmiRuleInFile FindOrAddRule(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return null;
            string fullPath = Path.GetFullPath(filePath);
            if (!m_rules.TryGetValue(fullPath, out var rule))
                m_rules[fullPath] = rule = new LmiRuleInFile(fullPath);
            rule.Refresh();
            return rule;
        }

        /// <summary>A rule named by its path under one of the rule folders (or beside the document).</summary>
        public LmiRuleInFile FindOrAddRuleByPartialPath(string relativePath, Document document, InventorServerObject server) =>
            FindOrAddRule(ExternalRuleFinder.FindRuleFile(relativePath, document, server));

        public void RemoveRule(string filePath)
        {
            if (m_rules.TryGetValue(Path.GetFullPath(filePath), out var rule))
            {
                m_central.CodeTable.Remove(rule);
                m_rules.Remove(rule.FileName);
            }
        }

        public void Clear()
        {
            ClearCompiledCode(r => true);
            m_rules.Clear();
        }

        /// <summary>The rules whose file names match compile again at their next run.</summary>
        public void ClearCompiledCode(Func<string, bool> match)
        {
            foreach (var rule in m_rules.Values.Where(r => match(r.FileName)))
                m_central.CodeTable.Remove(rule);
        }

        public static string CannotFindRuleFileMessage(string caller, string rulePath) =>
            string.Format(System.Globalization.CultureInfo.CurrentCulture, Autodesk.iLogic.Core.Resources.ExceptionMsgs.RunExternalRuleCannotFindTheRuleFile, caller, rulePath);
    }
}
