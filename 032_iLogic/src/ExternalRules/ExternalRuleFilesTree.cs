using System.Collections.Generic;
using Autodesk.iLogic.Common.Utility;
using Autodesk.InventorAddins.Common;

namespace iLogic.ExternalRules
{
    internal static class ExternalRuleFilesTree
    {
        // Return true if the rule file tree contains files.
        // We may already have directories, but may not have the tree constructed yet.
        // Useful to stop doing things if there are no external rules to show.
        internal static bool ContainsFiles => StandardAddInServer.Instance.ShareableOptionsManager.Options.ExternalRuleDirectories.Count > 0 ||
                                                    StandardAddInServer.Instance.ShareableOptionsManager.Options.ExternalRuleFilenames.Count > 0;
    }

    internal class ExternalRuleDirectory
    {
        internal string FullName { get; set; }
        internal SortedDictionary<string, ExternalRuleDirectory> SubDirectories { get; }
        internal SortedDictionary<string, ExternalRuleFile> Files { get; }

        internal ExternalRuleDirectory()
        {
            SubDirectories = new SortedDictionary<string, ExternalRuleDirectory>();
            Files = new SortedDictionary<string, ExternalRuleFile>();
        }
    }

    internal class ExternalRuleFile
    {
        internal string FullName { get; set; }

        public ExternalRuleFile()
        {  
        }
    }
}
