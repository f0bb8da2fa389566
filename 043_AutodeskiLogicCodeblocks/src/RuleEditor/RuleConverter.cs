using Autodesk.iLogic.Codeblocks.Client;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Codeblocks.Resources;
using Inventor;
using iLogic.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using iLogic;

namespace Autodesk.iLogic.Codeblocks.RuleEditor;

/// <summary>
/// Static utility to perform rule conversions.
/// </summary>
public class RuleConverter
{
    /// <summary>
    /// Convert one or more rules from Codeblocks to text.
    /// </summary>
    /// <param name="codeBlocksRules">List of rules.</param>
    /// <param name="app">Inventor application.</param>
    /// <param name="doc">Inventor document containing the rules.</param>
    public static void ConvertToText(List<ILmiRule> codeBlocksRules, global::Inventor.Application app, Document doc)
    {
        // If the user declines, neither the editor nor any rule is changed.
        if (ConfirmWithUser() == false) { return; }
        // If one of the convertees is the current rule, close the rule editor.
        if (CodeblocksWebView.HasInstance)
        {
            CodeblocksHostObject hostObject = CodeblocksWebView.Instance.GetHostObject();
            ILmiRule currentRule = hostObject?.CurrentRuleCache.CurrentRule;
            if (hostObject != null)
            {
                foreach (ILmiRule rule in codeBlocksRules)
                {
                    // Converting the rule that is open in the editor first saves its pending
                    // edits, so the converted text includes them, and then closes it in the
                    // editor.
                    if (rule == currentRule)
                    {
                        // Save any unsaved data from cache before conversion
                        hostObject.CurrentRuleCache.EnsureSaved();
                        hostObject.ClearEditorRule();
                        ActiveRuleTracker.Instance.ClearActiveRuleName(doc);
                    }
                }
            }
        }
        string transactionName = Autodesk.iLogic.Codeblocks.Resources.ResourceStrings.ConvertRuleTransactionName;
        // All the rules are converted inside one transaction, so a single undo reverts the whole
        // batch.
        Transaction? trans = app.TransactionManager.StartTransaction(doc, transactionName);
        iLogicCentral.Instance.TransactionIds.Add(trans.Id);
        try
        {
            // Must do this after editor is closed so that it's saved to the rule.
            // This can throw an exception.
            foreach (ILmiRule rule in codeBlocksRules)
            {
                // The current rule text becomes the raw text, and the codeblocks data is cleared,
                // which leaves a plain text rule.
                rule.RawRuleText = rule.RuleText;
                rule.CodeblocksData = string.Empty;
            }
        }
        catch
        {
            // Aborting reverts any rules already converted in this batch, so either all rules are
            // converted or none are.
            trans.Abort(); // Inventor won't do this for me
            trans = null;
            // Skip reporting, as this runs outside the RuleVisitor environment,
            // which means outside internal Inventor transaction code that handles
            // exceptions by reporting them.
        }

        if (trans != null)
        {
            trans.End();
        }
    }

    internal static bool ConfirmWithUser()
    {
        DialogResult res = PromptUtil.ShowPrompt(
            ResourceStrings.ConvertToTextConfirm,
            ResourceStrings.DockableWindowTitleNoRule, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning,
            MessageBoxDefaultButton.Button2, PromptMessageRestrictionsEnum.kAllowCancel);
        return res == DialogResult.Yes;
    }
}
