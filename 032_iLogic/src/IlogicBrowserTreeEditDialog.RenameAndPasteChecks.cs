/*
 * Validates and applies an in-place rename of a document rule, and decides whether the clipboard
 * holds something that can be pasted as a rule. TreeViewInternal_ValidatingEditor calls
 * ApplyLabelChange. The paste checks feed the Paste menu item's enabled state and share
 * TryDeserializeRuleForClipboard and SourceFilePathIsGood with PasteRule_Click.
 */
using Autodesk.iLogic.Core.InventorEvents;
using DevExpress.XtraTreeList.Nodes;
using iLogic.ExternalRules;
using iLogic.My.Resources;
using iLogic.RuleStorage;
using Inventor;
using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace iLogic
{
    internal partial class IlogicBrowserTreeEditDialog
    {
        #region "Shared Methods"

        /// <summary>
        /// Returns true, leaving errorText unchanged, when the rename is applied; otherwise it sets
        /// errorText. Nodes that are not document rules return false without setting any text.
        /// </summary>
        private bool ApplyLabelChange(TreeListNode node, string newLabel, ref string errorText)
        {
            if (node.Tag is not RuleInDocument rule)
            {
                return false;
            }

            // Leading and trailing whitespace is removed before validation.
            string newName = newLabel.Trim();

            if (string.IsNullOrEmpty(newName))
            {
                errorText = ExceptionMsgs.NameCannotBeBlank;
            }
            else if (!new RuleStorage.RuleNaming(new RuleStorage.DocumentRuleList(m_doc), rule).CheckName(newName))
            {
                errorText = ExceptionMsgs.NameIsNotValidOrIsAlreadyUsedInThisDocument;
            }
            else
            {
                // Listeners hear of the rename before it happens. The change then runs in a
                // transaction whose id the add-in records, so undo and redo of it reload the
                // browser in OnUndoOrRedo.
                IlogicBrowserNodeOperations.RaiseBeforeRuleRename(m_doc, rule.Name, newName);

                Transaction trans = m_app.TransactionManager.StartTransaction(m_doc as _Document, Titles.RenameRule);
                m_ourAddin.TransactionIds.Add(trans.Id);
                try
                {
                    string oldName = rule.Name;
                    rule.Name = newName;
                    IlogicBrowserNodeOperations.RuleRenameNotify(m_doc, oldName, newName);
                }
                catch
                {
                    trans.Abort();
                    throw;
                }
                trans.End();

                // The rename is announced only after the transaction has ended.
                RuleTransactionEvents.OnRuleTransaction(trans.Id, RuleCommand.kRename);
            }

            return string.IsNullOrEmpty(errorText);
        }

        /// <summary>
        /// The document rules tree accepts any valid paste data; the external tree also needs a
        /// directory at the target node.
        /// </summary>
        private bool PasteIsPossible(bool isExternalTree)
        {
            if (!PasteDataIsAvailable())
            {
                return false;
            }

            if (!isExternalTree)
            {
                return true;
            }

            // Make sure we aren't pasting a rule into the root node.
            return m_curTreeNode is not null
                    && !string.IsNullOrEmpty(ExternalRuleTree.GetDirectory(m_curTreeNode, true));
        }

        /// <summary>
        /// Returns null for empty text, text not shaped like a JSON object, or JSON that fails to
        /// deserialize, so arbitrary clipboard text never throws.
        /// </summary>
        private static RuleForClipboard TryDeserializeRuleForClipboard(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }

            // Only a JSON object can describe a copied rule.
            string trimmed = json.Trim();
            if (!trimmed.StartsWith("{") || !trimmed.EndsWith("}"))
            {
                return null;
            }

            try
            {
                return JsonConvert.DeserializeObject<RuleForClipboard>(json);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// True for a valid serialized rule as text, or for a file drop list holding at least one
        /// usable rule file.
        /// </summary>
        private static bool PasteDataIsAvailable()
        {
            if (Clipboard.ContainsText())
            {
                if (TryDeserializeRuleForClipboard(Clipboard.GetText()) is RuleForClipboard rfc
                    && rfc.IsValid())
                {
                    return true;
                }
            }

            if (Clipboard.ContainsFileDropList())
            {
                foreach (string path in Clipboard.GetFileDropList())
                {
                    if (SourceFilePathIsGood(path))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
