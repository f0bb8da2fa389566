using Autodesk.iLogic.Codeblocks.Resources;
using Autodesk.iLogic.Core;
using iLogic;
using iLogic.Utility;
using Inventor;
using System.Windows.Forms;

namespace Autodesk.iLogic.Codeblocks.RuleEditor;

/// <summary>
/// Static helper class for providing save and closing prompts
/// </summary>
class SavePrompts
{
    /// <summary>
    /// Prompt the user when the rule about to be saved
    /// </summary>
    /// <param name="ruleName">Name of the rule shown in the prompt title.</param>
    /// <returns>true if the user chose to save.</returns>
    internal static bool ConfirmSaveWithUser(string? ruleName)
    {
        DialogResult res = PromptUtil.ShowPrompt(
            ResourceStrings.SaveChangesToRuleQuestion,
            string.Format(ResourceStrings.DockableWindowTitleWithRule, ruleName),
            System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning,
            MessageBoxDefaultButton.Button1, PromptMessageRestrictionsEnum.kAllowCancel);
        return res == DialogResult.Yes;
    }

    internal static bool AllowCloseDocument(string? ruleName)
    {
        DialogResult res = PromptUtil.ShowPrompt(
            ResourceStrings.AllowCloseDocumentQuestion,
            string.Format(ResourceStrings.DockableWindowTitleWithRule, ruleName),
            System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning,
            MessageBoxDefaultButton.Button1, PromptMessageRestrictionsEnum.kAllowCancel);
        // Anything other than Cancel, including a dialog result that is neither OK nor Cancel,
        // allows the document to close.
        return res != DialogResult.Cancel;
    }
}
