using Autodesk.iLogic.Codeblocks.Client;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.InventorEvents;
using Inventor;
using iLogic;
using System;
using System.Collections.Generic;
using static Autodesk.iLogic.Codeblocks.Resources.ResourceStrings;

namespace Autodesk.iLogic.Codeblocks.RuleEditor;

/// <summary>
/// Caches the current rule and document, and handles save prompting
/// </summary>
internal class CurrentRuleCache
{
    private CodeblocksHostObject _hostObject;
    private Document _currentDocument = null!;
    private ILmiRule? _currentRule;
    private string _combinedRuleContents = null!;
    private bool _ruleContentsModified;

    internal CurrentRuleCache(CodeblocksHostObject hostObject)
    {
        _hostObject = hostObject;
        // Subscribes to a static event, so this instance stays reachable and keeps handling save
        // checks until Detach removes the handler.
        RuleVisitorRunner.RuleSavedCheck += RuleVisitorRunner_RuleSavedCheck;
    }

    /// <summary>
    /// Clean up operations when long-lived app wants to shut down codeblocks ui safely. 
    /// </summary>
    internal void Detach()
    {
        RuleVisitorRunner.RuleSavedCheck -= RuleVisitorRunner_RuleSavedCheck;
    }

    internal Document CurrentDocument { get => _currentDocument; set => _currentDocument = value; }
    internal ILmiRule? CurrentRule { get => _currentRule; set => _currentRule = value; }

    internal RuleTransactionRecord SetAddRuleTransactionId(int transactionId)
    {
        return new RuleTransactionRecord(transactionId, RuleCommand.Add, CurrentDocument!, CurrentRule!);
    }

    /// <summary>
    /// Saves pending edits of the current rule when the rule runner checks
    /// whether that rule in the current document has been saved.
    /// </summary>
    void RuleVisitorRunner_RuleSavedCheck(object? sender, RuleSavedCheckEventArgs e)
    {
        // Only the rule being edited in the current document can have pending edits here; checks
        // for other rules or documents are ignored.
        if (e.Document == CurrentDocument)
        {
            if (e.Rule.Name == CurrentRule?.Name)
            {
                EnsureSaved();
            }
        }
    }

    internal bool HasUnsavedChanges { get => _ruleContentsModified; }

    internal string CombinedRuleContents
    {
        get => _combinedRuleContents;
        // Any assignment counts as an edit, even if the value is unchanged, so restoring contents
        // on redo also marks the rule as modified.
        set { _combinedRuleContents = value; _ruleContentsModified = true; }
    }

    internal void ClearCache() { _ruleContentsModified = false; }

    /// <summary>
    /// Does nothing when there are no pending edits, so calling it repeatedly starts at most one
    /// save transaction.
    /// </summary>
    internal void EnsureSaved()
    {
        if (_ruleContentsModified)
        {
            _ruleContentsModified = false;
            SaveContents();
        }
    }

    internal bool ApplicationIsClosing { get; set; }
    
    internal void PromptToSaveIfModified()
    {
        // Skips the prompt while the application is closing, and the modified flag is left as it
        // is.
        if (ApplicationIsClosing) { return; }

        if (_ruleContentsModified)
        {
            if (SavePrompts.ConfirmSaveWithUser(CurrentRule?.Name))
            {
                _ruleContentsModified = false;
                SaveContents();
            }
            else
            {
                // Clear the "modified" in cache, but leave the last contents
                // set in cache as if it were the last committed save.
                ClearCache();
            }
        }
    }

    private void SaveContents()
    {
        ILmiRule? currentRule = CurrentRule;
        // With no current rule there is nothing to save; callers have already cleared the modified
        // flag.
        if (currentRule == null) { return; }

        Application app = iLogicAddInConnector.Application;
        string transactionName = SaveRuleTransactionName;
        Transaction? transactionForRuleSave = app.TransactionManager.StartTransaction(CurrentDocument, transactionName);
        // The id is registered before any rule property is changed, so this transaction is known
        // by the time the edits happen inside it.
        iLogicCentral.Instance.TransactionIds.Add(transactionForRuleSave.Id);
        try
        {
            (string codeblocksData, string? ruleText) = 
                GetCodeblocksDataAndText(_combinedRuleContents, needRuleText: true);
            currentRule.CodeblocksData = codeblocksData;
            currentRule.RuleText = ruleText!;
            currentRule.ClearParamSets();
            RuleEditAndRun.ClearCodeAssembly(currentRule, iLogicCentral.Instance);
        }
        catch
        {
            // Aborting undoes any rule properties already changed inside this transaction, so a
            // failed save leaves the rule as it was.
            transactionForRuleSave.Abort(); // Inventor won't do this for me
            transactionForRuleSave = null;
            _ruleContentsModified = true;
            // Skip reporting as this runs outside the RuleVisitor environment.
        }
        // The saved status and the undo record are only set when the transaction completed; after
        // an abort the rule is not reported as saved.
        if (transactionForRuleSave != null)
        {
            transactionForRuleSave.End();
            _hostObject.CallSetRuleSavedStatus(saved: true);

            // Track this transaction for later undo/redo handling
            RuleTransactionRecord record = new RuleTransactionRecord(
                transactionForRuleSave.Id, RuleCommand.Save, CurrentDocument, currentRule);
            _hostObject.AddImportantTransaction(transactionForRuleSave.Id, record);
        }
    }
    
    internal static (string codeblocksData, string? ruleText) GetCodeblocksDataAndText(string combinedContents, bool needRuleText = true)
    {
        int breakChar = combinedContents.IndexOf('\u001e');
        string codeblocks = combinedContents.Substring(0, breakChar);
        string? rule = needRuleText ? combinedContents.Substring(breakChar + 1) : null;
        return (codeblocks, rule);
    }

    internal void OnTransactionUndo(
        TransactionEventArgs transactionEventArgs,
        Dictionary<int, RuleTransactionRecord> transactionRecords)
    {
        // If we don't have unsaved contents, nothing to do here.
        if (!_ruleContentsModified) { return; }

        // Is there any transaction here that affects our current rule?
        RuleTransactionRecord? affectingRecord = null;
        // The whole id range is scanned, so if several records match, the one with the highest id
        // wins.
        for (int t = transactionEventArgs.FirstId; t <= transactionEventArgs.LastId; t++)
        {
            if (transactionRecords.TryGetValue(t, out RuleTransactionRecord? existing))
            {
                // Check if this transaction involves our current rule
                if (existing.Document == CurrentDocument &&
                    global::iLogic.RuleStorage.RuleInDocumentForEqualsTest.RulesAreEqual(existing.Rule, CurrentRule))
                {
                    affectingRecord = existing;
                }
            }
        }

        if (affectingRecord != null)
        {
            // We have unsaved contents to remember for undo/redo
            affectingRecord.UnsavedRuleContents = _combinedRuleContents;
        }
    }

    /// <summary>
    /// Checks if a transaction being redone has unsaved contents for the new current rule
    /// and restores them into the cache.
    /// </summary>
    /// <returns>The codeblocks data of the restored contents, or null if there were none.</returns>
    internal string? OnTransactionRedoGetCachedData(
        TransactionEventArgs transactionEventArgs,
        Dictionary<int, RuleTransactionRecord> transactionRecords,
        ILmiRule newCurrentRule)
    {
        RuleTransactionRecord? recordToRestore = null;

        for (int t = transactionEventArgs.FirstId; t <= transactionEventArgs.LastId; t++)
        {
            if (transactionRecords.TryGetValue(t, out RuleTransactionRecord? existing))
            {
                // Check if this transaction involves our new current rule
                if (existing.Document == CurrentDocument &&
                    global::iLogic.RuleStorage.RuleInDocumentForEqualsTest.RulesAreEqual(existing.Rule, newCurrentRule))
                {
                    recordToRestore = existing;
                }
            }
        }

        // An empty or null stored value means nothing was kept, so the cache is left unchanged and
        // null is returned.
        if (recordToRestore != null && !string.IsNullOrEmpty(recordToRestore.UnsavedRuleContents))
        {
            // Restore unsaved data for this rule
            CombinedRuleContents = recordToRestore.UnsavedRuleContents;
            (string assemblyData, _) = GetCodeblocksDataAndText(recordToRestore.UnsavedRuleContents, needRuleText: false);
            return assemblyData;
        }
        return null; // no unsaved data for this rule
    }
}
