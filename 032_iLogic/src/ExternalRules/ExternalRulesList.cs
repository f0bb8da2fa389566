/*
 * Reads external rule data from the rule browser dialog, which is obtained through EnsureDialog on
 * each access to RuleBrowserDialog. If no dialog is available, every method returns an empty
 * result instead of failing. GetParsedRuleNames keeps only non-empty paths that exist on disk. It
 * pairs each of them with the document and workspace paths, which are built once per call.
 */
using System.Collections.Generic;
using Autodesk.iLogic.Core.EventsFireRules.Model;
using Autodesk.iLogic.Core;
using System.IO;
using Inventor;
using Autodesk.Windows;
using Autodesk.iLogic.Core.EventsFireRules;
using File = System.IO.File;

namespace iLogic.ExternalRules
{
    internal static class ExternalRulesList
    {
        public static ICollection<ExternalParsedRuleName> GetParsedRuleNames(Document doc, InventorServerObject invServer)
        {
            var parsedRuleNames = new List<ExternalParsedRuleName>();
            // The property is read once into a local so that EnsureDialog runs only once for this
            // call.
            var ruleBrowserDialog = RuleBrowserDialog;
            if (ruleBrowserDialog is null)
            {
                return parsedRuleNames;
            }

            // The internal names are relative, we need full paths:
            var ruleNames = ruleBrowserDialog.GetAllExternalRulePaths();

            if (ruleNames.Count == 0)
                return parsedRuleNames;

            // The document and workspace paths are built only after at least one rule path is
            // known.
            var workspaceAndDocPaths = new DocumentAndWorkspacePaths(doc, invServer);

            foreach (var externalRuleName in ruleNames)
            {
                if (string.IsNullOrEmpty(externalRuleName))
                    continue;

                // File.Exists is false for directories and for paths that have disappeared since
                // the dialog listed them, so both are skipped.
                if (!File.Exists(externalRuleName))
                    continue;

                parsedRuleNames.Add(new ExternalParsedRuleName(workspaceAndDocPaths, externalRuleName));
            }
            return parsedRuleNames;
        }

        // Returns a tree of directories and files for external rules.
        public static ExternalRuleItem GetAllExternalRuleItems()
        {
            var dialog = RuleBrowserDialog;
            if (dialog is null)
                return new ExternalRuleFolder();

            return dialog.GetAllExternalRuleItems();
        }

        public static ExternalRuleFlatLists GetFlatLists()
        {
            var dialog = RuleBrowserDialog;
            if (dialog is null)
                return new ExternalRuleFlatLists();

            return dialog.GetFlatLists();
        }

        private static IlogicBrowserTreeEditDialog RuleBrowserDialog
        {
            get
            {
                // The "as" cast yields null when EnsureDialog returns nothing of this type, and
                // each caller checks for that null.
                return IlogicBrowserTreeEditDialog.EnsureDialog(StandardAddInServer.Instance.Application) as IlogicBrowserTreeEditDialog;
            }
        }
    }
}
