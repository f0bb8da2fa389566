/*
 * Records one rule transaction by id, with its command, document and rule; only the unsaved
 * contents can change after it is built.
 */
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.InventorEvents;
using Inventor;
using iLogic;

namespace Autodesk.iLogic.Codeblocks.RuleEditor;

/// <summary>
/// Tracks a transaction for a rule save or add command.
/// </summary>
internal class RuleTransactionRecord
{
    internal RuleTransactionRecord(int transactionId, RuleCommand command, Document doc, ILmiRule rule)
    {
        TransactionId = transactionId;
        Command = command;
        Document = doc;
        Rule = rule;
    }

    internal int TransactionId { get; }
    internal RuleCommand Command { get; }
    internal global::Inventor.Document Document { get; }
    internal ILmiRule Rule { get; }

    /// <summary>
    /// Holds the editor contents saved when an undo touches the current rule while it has unsaved
    /// edits; redo restores them only when they are non-empty.
    /// </summary>
    internal string? UnsavedRuleContents { get; set; }
}
