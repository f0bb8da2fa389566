using Autodesk.iLogic.Core.InventorEvents;
using Inventor;
using iLogic;
using System.Collections.Generic;

namespace Autodesk.iLogic.Codeblocks.RuleEditor;

/// <summary>
/// Utilities for working with RuleTransactionRecord collections during transaction undo/redo.
/// </summary>
internal class RuleTransactionRecordUtils
{
    /// <summary>
    /// Checks if an "Add Rule" command is being redone in the current document.
    /// </summary>
    internal static RuleTransactionRecord? OnTransactionRedoCheckAddRule(
        TransactionEventArgs transactionEventArgs,
        Dictionary<int, RuleTransactionRecord> transactionRecords,
        Document currentDocument)
    {
        RuleTransactionRecord? recordToRestore = null;
        
        // Ids run from FirstId to LastId inclusive, and the last matching Add record in that range
        // is returned.
        for (int t = transactionEventArgs.FirstId; t <= transactionEventArgs.LastId; t++)
        {
            if (transactionRecords.TryGetValue(t, out RuleTransactionRecord? existing))
            {
                if (existing.Command == RuleCommand.Add &&
                    existing.Document == currentDocument)
                {
                    recordToRestore = existing;
                }
            }
        }
        
        return recordToRestore;
    }

    /// <summary>
    /// Gets the most recent record in the transaction range for the current document that holds unsaved changes.
    /// </summary>
    internal static RuleTransactionRecord? GetMostRecentWithUnsavedChanges(
        TransactionEventArgs transactionEventArgs,
        Dictionary<int, RuleTransactionRecord> transactionRecords,
        Document currentDocument)
    {
        RuleTransactionRecord? recordToRestore = null;

        // A later id replaces an earlier match, so the record returned is the one with the highest
        // id in the range.
        for (int t = transactionEventArgs.FirstId; t <= transactionEventArgs.LastId; t++)
        {
            if (transactionRecords.TryGetValue(t, out RuleTransactionRecord? existing))
            {
                // Check if this transaction is in the current document and has unsaved contents
                if (existing.Document == currentDocument &&
                    !string.IsNullOrEmpty(existing.UnsavedRuleContents))
                {
                    recordToRestore = existing;
                }
            }
        }
        
        return recordToRestore;
    }

    /// <summary>
    /// Checks if any transaction affects the current rule.
    /// </summary>
    internal static bool DoesAnyTransactionAffectCurrentRule(
        TransactionEventArgs transactionEventArgs,
        Dictionary<int, RuleTransactionRecord> transactionRecords,
        ILmiRule currentRule)
    {
        // Compares only the rules, not the document, and returns on the first match found.
        for (int t = transactionEventArgs.FirstId; t <= transactionEventArgs.LastId; t++)
        {
            if (transactionRecords.TryGetValue(t, out RuleTransactionRecord? existing))
            {
                // Uses the storage equality test instead of reference equality, so a rule object
                // recreated after undo still matches its record.
                if (global::iLogic.RuleStorage.RuleInDocumentForEqualsTest.RulesAreEqual(existing.Rule, currentRule))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
