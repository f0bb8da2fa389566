/*
 * Runs, regenerates and deletes iLogic rules on a document, and unloads the compiled rule code. A
 * top-down rule visitor applies each step to every rule. Automatic rule runs are disabled and an
 * input command is active only while rules run, and both are restored in finally blocks even when
 * a rule throws.
 */
using System.Globalization;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;
using Inventor;

namespace iLogic;

static class UtilitiesExec
{
    public static void RegenAllRules(Document doc, StandardAddInServer iLogicAddin)
    {
        Autodesk.iLogic.Core.iLogicCentral core = iLogicAddin.iLogicCentral;
        using (new Autodesk.iLogic.Common.Utility.WaitCursor())
        {
            VisitRulesTopDown rulesVisitor = new(doc);

            // Regeneration first drops each rule's compiled code, then unloads the code table if
            // it is now empty. Then it clears the rules' stored data, and only after that reruns
            // them, so every run starts from fresh code and data.
            CodeAssemRemover codeRemover = new(iLogicAddin.CodeTable);
            rulesVisitor.VisitRules(codeRemover);

            //dump the codeFile if there are no more script files loaded:
            iLogicAddin.CodeTable.UnloadIfEmpty(core);

            RuleVisitorClearData clearData = new();
            rulesVisitor.VisitRules(clearData);

            // The rule runs are wrapped in an input command, and TerminateCommand in the finally
            // block ends it, as in RunAllRules, even when running the rules throws.
            iLogicAddin.MyUserInputEvts.ActivateCommand();
            RuleVisitorRunner runRuleVisitor = new(core, null, doc, false);
            // The flag is reset in finally, so a throwing rule can't leave automatic rule runs
            // disabled.
            core.AutoRuleRunDisabled = true;
            try
            {
                rulesVisitor.VisitRules(runRuleVisitor);
            }
            finally
            {
                core.AutoRuleRunDisabled = false;
                iLogicAddin.MyUserInputEvts.TerminateCommand();
            }
        }
    }

    public static void RunAllRules(Document doc, StandardAddInServer iLogicAddin)
    {
        using (new Autodesk.iLogic.Common.Utility.WaitCursor())
        {
            InventorEvents.myUserInputEvents sink = iLogicAddin.MyUserInputEvts;
            Autodesk.iLogic.Core.iLogicCentral propogator = iLogicAddin.iLogicCentral;
            // Same command and flag bracketing as RegenAllRules, but the code and data of the
            // rules are left in place.
            sink.ActivateCommand();
            propogator.AutoRuleRunDisabled = true;
            try
            {
                VisitRulesTopDown rulesVisitor = new(doc);
                RuleVisitorRunner runRuleVisitor = new(propogator, null, doc, false);
                rulesVisitor.VisitRules(runRuleVisitor);
            }
            finally
            {
                propogator.AutoRuleRunDisabled = false;
                sink.TerminateCommand();
            }
        }
    }

    internal static bool ConfirmDelete(Document doc)
    {
        string displayName = doc.DisplayName;
        string message;
        // Assemblies get the recursive wording, since their message covers deleting rules
        // throughout the assembly.
        if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            message = string.Format(CultureInfo.CurrentCulture,
                My.Resources.StringsA1.OKToDeleteAllRulesRecursive, displayName);
        else
            message = string.Format(CultureInfo.CurrentCulture, 
                My.Resources.StringsA1.OKToDeleteAllRules, displayName);

        // Button2 makes Cancel the default button, so pressing Enter doesn't confirm. The result
        // is true only when OK is clicked.
        return
            OurMessageBox.Show(message, My.Resources.Titles.iLogic,
                             MessageBoxButtons.OKCancel,
                             MessageBoxIcon.Question,
                             MessageBoxDefaultButton.Button2
                             ) == DialogResult.OK;
    }

    /// <summary>
    /// Removes all compiled rule code, clears the external rule list, and then unloads the other
    /// domain.
    /// </summary>
    public static void UnloadRuleCode(StandardAddInServer iLogicAddin)
    {
        iLogicAddin.CodeTable.RemoveAll(iLogicAddin.iLogicCentral);
        iLogicAddin.ExternalRules.Clear();
        iLogicAddin.DomainManager.UnloadOtherDomain();
    }
}
