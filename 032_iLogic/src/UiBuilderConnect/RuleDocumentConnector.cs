/*
 * Finds rules for the form designer, either stored in one document or as external rules located by
 * partial path, and opens them in the rule editor. Missing rules trigger a warning box unless the
 * caller asks for silence. After editing, a rule may also be run.
 */
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.iLogic.Common.Resources;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilderCore.Data;
using Inventor;
using iLogic.Resources;
using iLogic.RuleStorage;

namespace iLogic.UiBuilderConnect
{
    internal class RuleDocumentConnector : RuleConnector
    {
        private readonly Document document;
        private readonly InventorServerObject server;
        /// <summary>
        /// Passed to RuleModifyAndEval; the constructor defaults it to true.
        /// </summary>
        private readonly bool runRuleAfterEdit;

        internal RuleDocumentConnector(Document doc, InventorServerObject server, bool runRuleAfterEdit = true)
        {
            document = doc;
            this.server = server;
            this.runRuleAfterEdit = runRuleAfterEdit;
        }

        internal RuleInDocument GetRule(string ruleName, bool silent)
        {
            // Builds a new rule list from the document on every call, so it reflects the
            // document's current rules.
            RuleInDocument rule = new DocumentRuleList(document).GetRuleByName(ruleName);
            if (rule == null && !silent)
                OurMessageBox.Show(string.Format(CultureInfo.CurrentCulture,
                    FormDesignerMessages.CannotFindRule, ruleName), Strings.iLogic, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return rule;
        }

        internal LmiRuleInFile GetExternalRule(string relativePath, bool silent)
        {
            // Resolved through the add-in's external rule collection using the partial path, this
            // document and the server object.
            LmiRuleInFile extRule = StandardAddInServer.Instance.ExternalRules
                .FindOrAddRuleByPartialPath(relativePath, document, server);
            if (extRule == null && !silent)
                OurMessageBox.Show(string.Format(CultureInfo.CurrentCulture,
                    FormDesignerMessages.CannotFindExternalRule, relativePath), Strings.iLogic, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return extRule;
        }

        public void EditRule(string ruleName)
        {
            RuleInDocument rule = GetRule(ruleName, false);
            EditRule(rule);
        }

        public void EditExternalRule(string relativePath)
        {
            LmiRuleInFile rule = GetExternalRule(relativePath, false);
            EditRule(rule);
        }

        /// <summary>
        /// Returns -1 for a null rule; the lookup has already warned the user in that case, since
        /// the public overloads pass silent as false. Both public overloads discard the result.
        /// </summary>
        private int EditRule(ILmiRule rule)
        {
            if (rule == null)
                return -1;

            EditRuleRunner editor = new EditRuleRunner(document);
            return editor.RuleModifyAndEval(rule, runRuleAfterEdit, out _);
        }
    }
}
