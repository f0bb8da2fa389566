namespace iLogic
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Autodesk.iLogic.Core;
    using Inventor;
    using File = System.IO.File;

    /// <summary>
    /// Finds the files that rules name: an external rule (with or without its extension) in the options' rule
    /// folders; a file that a rule adds (a DLL, a VB file, resources) by its full path, beside the document, or in
    /// those folders.
    /// </summary>
    public static class ExternalRuleFinder
    {
        public static string DefaultExtension => iLogicCentral.Instance?.CommonSettings?.ExternalRuleDefaultExtension ?? ".iLogicVb";

        private static readonly string[] RuleExtensions = Autodesk.iLogic.Core.EventsFireRules.Model.RuleFilenameUtil.RuleExtensions;

        private static IEnumerable<string> Folders(Document doc)
        {
            var dirs = iLogicCentral.Instance?.CommonSettings?.ExternalRuleDirs ?? new List<string>();
            foreach (string dir in dirs)
                yield return dir;
            if (!string.IsNullOrEmpty(doc?.FullFileName))
                yield return Path.GetDirectoryName(doc.FullFileName);
        }

        public static string FindRuleFile(string ruleName, Document doc, InventorServerObject server)
        {
            if (Path.IsPathRooted(ruleName))
                return File.Exists(ruleName) ? ruleName : null;
            foreach (string folder in Folders(doc))
            {
                string path = Path.Combine(folder, ruleName);
                if (File.Exists(path) && RuleExtensions.Any(e => path.EndsWith(e, System.StringComparison.OrdinalIgnoreCase)))
                    return path;
                foreach (string extension in RuleExtensions)
                    if (File.Exists(path + extension))
                        return path + extension;
            }
            return null;
        }

        public static string FindNonRuleFile(string fileName, Document doc, InventorServerObject server)
        {
            if (Path.IsPathRooted(fileName))
                return File.Exists(fileName) ? fileName : null;
            return Folders(doc).Select(f => Path.Combine(f, fileName)).FirstOrDefault(File.Exists);
        }

        public static bool AnyEquivalentPathExists(string ruleName, Document doc, InventorServerObject server) => FindRuleFile(ruleName, doc, server) != null;

        /// <summary>Whether a rule file of the path exists with any of the rule extensions (rule.vb stands for rule.iLogicVb too).</summary>
        public static bool AnyEquivalentPathExists(string filePath) =>
            RuleExtensions.Any(e => File.Exists(Path.ChangeExtension(filePath, e))) || File.Exists(filePath);
    }
}
