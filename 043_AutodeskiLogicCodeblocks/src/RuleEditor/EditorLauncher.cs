using Autodesk.iLogic.Codeblocks.Client;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Codeblocks.Resources;
using Inventor;
using iLogic;
using System.Windows.Forms;

namespace Autodesk.iLogic.Codeblocks.RuleEditor;
/// <summary>
/// Edit a rule.
/// </summary>
public class EditorLauncher
{
    private readonly Document m_doc;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="doc">Document whose rule will be edited.</param>
    public EditorLauncher(Document doc)
    {
        m_doc = doc;
    }

    /// <summary>
    /// Edit a rule.
    /// </summary>
    /// <param name="rule">Rule to edit.</param>
    /// <param name="addRuleTransactionId">Transaction id for adding rule. 0 if none.</param>
    /// <returns>0, or iLogic's RulesRetVal_? error code.</returns>
    public int EditRule(ILmiRule rule, int addRuleTransactionId, bool allowRunAfterEdit)
    {
        CodeblocksWebView instance = CodeblocksWebView.Instance;
        CodeblocksHostObject hostObject = instance.GetHostObject();

        // If the app is still loading, refuse requests to switch doc or rules.
        if (hostObject.IsInitialLoadInFlight)
        {
            // While the first load is still running, only a repeat request for the same rule and
            // document is allowed through.
            if (rule != hostObject.CurrentRule || m_doc != hostObject.CurrentDocument)
            {
                hostObject.ShowWebAppNotReadyMessage();
                // Refusing returns 0, the same value as success, so the caller cannot tell this
                // case from a normal edit.
                return 0;
            }
        }

        hostObject.CurrentDocument = m_doc;
        hostObject.CurrentRule = rule;

        // 0 means the rule was not just added, so no add transaction is recorded.
        if (addRuleTransactionId != 0)
        {
            hostObject.SetAddRuleTransactionId(addRuleTransactionId);
        }

        instance.ShowCodeblocksWebView();
        // The current document and rule must be set before this call, since loading reads them
        // from the host object.
        hostObject.LoadRuleInWebApp();
        return 0;
    }

    /// <summary>
    /// Prompt to save a rule if one is currently loaded and has modified content not saved.
    /// </summary>
    /// <remarks>If the editor is not loaded, the prompt will not appear.</remarks>
    public static void PromptToSaveRuleIfNecessary()
    {
        // Without an existing editor instance there can be no unsaved edits, so no editor is
        // created just to prompt.
        if (CodeblocksWebView.HasInstance)
        {
            CodeblocksWebView instance = CodeblocksWebView.Instance;
            instance.ShowCodeblocksWebView(); // to make it visible if needed

            instance.GetHostObject().PromptToSaveRuleIfModified();
        }
    }
}
