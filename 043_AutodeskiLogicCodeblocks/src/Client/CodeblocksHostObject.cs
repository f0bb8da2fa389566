/*
 * Connects the Inventor host to the Codeblocks web app shown in the rule editor panel. It tracks
 * the current document and rule and pushes changes to the page through JavaScript calls. It
 * answers the page's commands and queries through a call handler registered on the browser.
 * Browser, rule and transaction events are subscribed in the constructor and must be removed with
 * Detach. Undo and redo reloads are matched against recorded rule transactions to decide whether
 * to reload the open rule. A handshake flag defers the first load until the page asks for the rule
 * through its LoadRule query.
 */
using AddinNETFramework;
using Autodesk.Inventor.WebBrowser;
using Autodesk.iLogic.Codeblocks.Resources;
using Autodesk.iLogic.Codeblocks.RuleEditor;
using static Autodesk.iLogic.Common.Utility.SynchronizationContextUtil;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.InventorEvents;
using iLogic;
using iLogic.RuleStorage;
using Inventor;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Autodesk.iLogic.Codeblocks.Client
{
    /// <summary>
    /// Holds the editor's current document and rule, keeps the CurrentRuleCache in step with them,
    /// and serves as the host object the web page talks to.
    /// </summary>
    public class CodeblocksHostObject
    {
        CodeblocksWebView _webView;
        /// <summary>
        /// Set by the page's refreshPanelCallback notification; while it is empty, RefreshPanel
        /// falls back to refreshing the web view instead of calling back into the page.
        /// </summary>
        private string _refreshPanelCallbackId = string.Empty;
        /// <summary>
        /// Filled by a background task started in the constructor, so it can still be null when the
        /// page first asks; GetInstalledFonts then answers "{}".
        /// </summary>
        private string? _cachedFontsJson;
        /// <summary>
        /// Zero means no document has been loaded yet, so the first document never forces a page
        /// reload in LoadRuleInWebApp.
        /// </summary>
        private int _previousDocType;
        /// <summary>
        /// Set by OnWebAppNavigating; the next LoadRuleInWebApp consumes it and sends no
        /// JavaScript.
        /// </summary>
        private bool _pendingInitialLoad;
        /// <summary>
        /// Becomes true only when the page makes its LoadRule query, and false again on each
        /// navigation.
        /// </summary>
        private bool _webAppReady;
        /// <summary>
        /// True when a deferred initial load happened before the page was ready; the LoadRule query
        /// clears it.
        /// </summary>
        private bool _initialLoadInFlight;
        internal CurrentRuleCache CurrentRuleCache { get; private set; }

        /// <summary>
        /// Raised when the page sends the LoadRuleAcknowledged command.
        /// </summary>
        internal event EventHandler? RuleLoadAcknowledged;

        /// <summary>
        /// Transactions that add or modify rules in a document, with
        /// document and rule information.  These will be the most recent
        /// transactions, and will be cleared out after handling.
        /// Use a dictionary so we can look up importance by arbitrary id
        /// during redos.
        /// </summary>
        private Dictionary<int, RuleTransactionRecord> _importantRuleTransactions = new();

        /// <summary>
        /// A backup list to check transaction ids when they get cleared out
        /// of the above list.  Clear them out, too, when the transaction
        /// is deleted.  This should always be a short list of recent
        /// "delete" transactions.
        /// </summary>
        private HashSet<int> _deleteRuleTransactions = new();

        /// <summary>
        /// Subscribes to all rule, browser and transaction events; Detach removes each of them.
        /// Fonts are enumerated on a thread-pool task so construction is not blocked, and a failure
        /// stores "{}" so the query still returns valid JSON.
        /// </summary>
        internal CodeblocksHostObject(CodeblocksWebView webView)
        {
            _webView = webView;
            CurrentRuleCache = new CurrentRuleCache(this);
            IlogicBrowserNodeOperations.BeforeDeleteRules += BeforeDeleteRules;
            IlogicBrowserNodeOperations.InternalRuleDeleted += OnInternalRuleDeleted;
            IlogicBrowserNodeOperations.AllRulesDeleted += OnAllRulesDeleted;
            IlogicBrowserNodeOperations.RuleRenamed += OnRuleRenamed;
            IlogicBrowserRuleDataEvents.BrowserReload += BrowserRuleDataReload;
            IlogicBrowserRuleDataEvents.RuleInEditor += BrowserRuleInEditor;
            IlogicBrowserRuleDataEvents.DocumentActivated += BrowserDocumentActivated;

            // Listen for general rule transactions to distinguish delete
            RuleTransactionEvents.GeneralRuleTransaction += OnGeneralRuleTransaction;
            iLogicCentral.Instance.TransactionEventsManager.OnDelete += OnDeleteTransaction;

            _ = Task.Run(() =>
            {
                try { _cachedFontsJson = JsonConvert.SerializeObject(WindowsAPIs.GetInstalledFonts()); }
                catch (Exception ex) { Trace.WriteLine("Error loading installed fonts: " + ex.Message); _cachedFontsJson = "{}"; }
            });
        }

        /// <summary>
        /// Removes exactly the handlers added in the constructor; without it, the events would keep
        /// calling into this object after the panel is gone.
        /// </summary>
        internal void Detach()
        {
            IlogicBrowserNodeOperations.BeforeDeleteRules -= BeforeDeleteRules;
            IlogicBrowserNodeOperations.InternalRuleDeleted -= OnInternalRuleDeleted;
            IlogicBrowserNodeOperations.AllRulesDeleted -= OnAllRulesDeleted;
            IlogicBrowserNodeOperations.RuleRenamed -= OnRuleRenamed;
            IlogicBrowserRuleDataEvents.BrowserReload -= BrowserRuleDataReload;
            IlogicBrowserRuleDataEvents.RuleInEditor -= BrowserRuleInEditor;
            IlogicBrowserRuleDataEvents.DocumentActivated -= BrowserDocumentActivated;

            RuleTransactionEvents.GeneralRuleTransaction -= OnGeneralRuleTransaction;
            iLogicCentral.Instance.TransactionEventsManager.OnDelete -= OnDeleteTransaction;

            CurrentRuleCache.Detach();
        }

        /// <summary>
        /// Acts only when the renamed rule is the open one in the current document, matched by the
        /// stored name. The name field is updated directly instead of through the CurrentRule
        /// setter, so no save prompt appears. The panel title, the page (with forRenameOnly true)
        /// and the active-rule tracker all get the new name.
        /// </summary>
        private void OnRuleRenamed(object sender, RuleRenamedEventArgs e)
        {
            if (CurrentRule != null && e.Document == CurrentDocument && e.OldName == _currentRuleName)
            {
                _currentRuleName = e.NewName;
                _webView.SetRuleNameInPanel(e.NewName);
                CallSetRuleName(e.NewName, forRenameOnly: true);
                ActiveRuleTracker.Instance.SetActiveRuleName(CurrentDocument!, _currentRuleName!);
            }
        }

        /// <summary>
        /// Saves the open rule before it is deleted, but only when it is a document rule in the
        /// current document and is one of the rules being deleted.
        /// </summary>
        private void BeforeDeleteRules(object sender, BeforeDeleteRulesEventArgs e)
        {
            // Prompt to save the rule in case the user wants
            // to copy rule data to paste after deletion.
            if (CurrentRule != null && e.Document == CurrentDocument)
            {
                RuleInDocument? ruleInDocument = CurrentRule as RuleInDocument;
                if (ruleInDocument != null)
                {
                    if (e.Rules.Contains(ruleInDocument))
                    {
                        CurrentRuleCache.EnsureSaved();
                    }
                }
            }
        }

        /// <summary>
        /// Compares the deleted rule with the open one through equality-test wrappers; the wrapper
        /// for the open rule is built with the main thread id. A match clears the editor on the
        /// main thread.
        /// </summary>
        private void OnInternalRuleDeleted(object sender, InternalRuleDeletedEventArgs e)
        {
            // Clear out the script if it's the current rule
            if (e.Rule != null)
            {
                RuleInDocument? currentRuleInDocument = CurrentRule as RuleInDocument;
                if (currentRuleInDocument != null)
                {
                    RuleInDocumentForEqualsTest ruleInDocumentForEqualsTest = new RuleInDocumentForEqualsTest(e.Rule);
                    RuleInDocumentForEqualsTest currentRuleInDocumentForEqualsTest = new RuleInDocumentForEqualsTest(currentRuleInDocument, iLogicCentral.Instance.ManagedThreadId);
                    if (ruleInDocumentForEqualsTest.Equals(currentRuleInDocumentForEqualsTest))
                    {
                        RunOnMainThread(ClearEditorRule);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the editor when all rules are removed from the document that holds the open
        /// document rule.
        /// </summary>
        private void OnAllRulesDeleted(object sender, AllRulesDeletedEventArgs e)
        {
            if (CurrentRule is RuleInDocument && CurrentDocument != null
                && CadObjectsEquivalence.DocsAreEqual(e.Document, CurrentDocument, true))
            {
                RunOnMainThread(ClearEditorRule);
            }
        }

        /// <summary>
        /// Runs the action at once when already on the iLogic main thread. Otherwise it posts it to
        /// the synchronization context, so it runs later and not before this method returns.
        /// </summary>
        private static void RunOnMainThread(Action action)
        {
            if (Thread.CurrentThread.ManagedThreadId == iLogicCentral.Instance.ManagedThreadId)
            {
                action.Invoke();
            }
            else
            {
                UsefulSynchronizationContext.Post(_ => action.Invoke(), null);
            }
        }

        /// <summary>
        /// The rule counts as deleted when its name is no longer used in the document's rule list;
        /// with no document or no rule the answer is false.
        /// </summary>
        private bool IsCurrentRuleDeleted()
        {
            return CurrentDocument != null && CurrentRule != null &&
                !new DocumentRuleList(CurrentDocument).NameIsUsed(CurrentRule.Name);
        }

        /// <summary>
        /// A repeated id overwrites the earlier record.
        /// </summary>
        internal void AddImportantTransaction(int transactionId, RuleTransactionRecord record)
        {
            _importantRuleTransactions[transactionId] = record;
        }

        /// <summary>
        /// Remembers ids of delete transactions so that a redo reload can tell a deletion was
        /// redone.
        /// </summary>
        private void OnGeneralRuleTransaction(object? sender, RuleTransactionEventArgs e)
        {
            if (e.Command == RuleCommand.Delete)
            {
                _deleteRuleTransactions.Add(e.TransactionId);
            }
        }

        /// <summary>
        /// When a transaction is dropped from history, its id is forgotten in both collections,
        /// which keeps them short.
        /// </summary>
        private void OnDeleteTransaction(object sender, int id)
        {
            _importantRuleTransactions.Remove(id);
            _deleteRuleTransactions.Remove(id);
        }

        /// <summary>
        /// Rule data taken from the cache on redo. It is returned once by the LoadRule query and
        /// then cleared. While it is set, the CurrentRule setter skips its save prompt.
        /// </summary>
        internal string? CodeblocksDataFromRedo { get; set; }

        /// <summary>
        /// For a redo it scans ids FirstId through LastId inclusive; if any is a recorded delete
        /// and the open rule's name is gone, the editor is cleared and nothing else happens. Then
        /// at least one id must be a recorded transaction for the current document. For example,
        /// with range 5..7 where only 6 is recorded and 6 belongs to another document, it returns.
        /// The event document must also be current, and an open rule must be affected by the range.
        /// </summary>
        private void BrowserRuleDataReload(object sender, BrowserReloadEventArgs e)
        {
            // Check for delete
            if (!e.IsUndo)
            {
                for (int i = e.TransactionEventArgs.FirstId; i <= e.TransactionEventArgs.LastId; ++i)
                {
                    if (_deleteRuleTransactions.Contains(i) && IsCurrentRuleDeleted())
                    {
                        ClearEditorRule();
                        return;
                    }
                }
            }

            // Check to see if the transactions were all for a rule
            // in this document.
            bool hasRuleForCurrentDocument = false;
            for (int i = e.TransactionEventArgs.FirstId; i <= e.TransactionEventArgs.LastId; ++i)
            {
                if (_importantRuleTransactions.TryGetValue(i, out RuleTransactionRecord? record))
                {
                    if (record.Document == CurrentDocument)
                    {
                        hasRuleForCurrentDocument = true;
                        break;
                    }
                }
            }
            if (!hasRuleForCurrentDocument)
                return;

            if (e.Document != CurrentDocument)
                return;

            if (CurrentRule != null && !RuleTransactionRecordUtils.DoesAnyTransactionAffectCurrentRule(
                e.TransactionEventArgs, _importantRuleTransactions, CurrentRule))
                return;

            ILmiRule? ruleToLoad = CurrentRule;
            bool isRedoAddRule = false;
            // On redo of an add-rule transaction, the record that still has unsaved changes takes
            // priority, if any, and that record's rule is loaded instead of the open one.
            if (!e.IsUndo)
            {
                RuleTransactionRecord? addRuleRecord = RuleTransactionRecordUtils.OnTransactionRedoCheckAddRule(
                    e.TransactionEventArgs, _importantRuleTransactions, e.Document);
                if (addRuleRecord != null)
                {
                    RuleTransactionRecord? mostRecentUnsaved = RuleTransactionRecordUtils.GetMostRecentWithUnsavedChanges(
                        e.TransactionEventArgs, _importantRuleTransactions, e.Document);
                    if (mostRecentUnsaved != null)
                    {
                        addRuleRecord = mostRecentUnsaved;
                    }
                    ruleToLoad = addRuleRecord.Rule;
                    isRedoAddRule = true;
                }
            }

            if (ruleToLoad != null)
            {
                RuleInDocument? ruleInDoc = ruleToLoad as RuleInDocument;
                if (ruleInDoc != null)
                {
                    string? codeblocksData = null;

                    // The rule is reloaded from the document so the editor sees the state after
                    // the undo or redo.
                    RuleInDocument reloadedRule = new DocumentRuleList(CurrentDocument!).ReloadRule(ruleInDoc);

                    if (e.IsUndo)
                    {
                        CurrentRuleCache.OnTransactionUndo(e.TransactionEventArgs, _importantRuleTransactions);
                    }
                    else
                    {
                        codeblocksData = CurrentRuleCache.OnTransactionRedoGetCachedData(
                            e.TransactionEventArgs, _importantRuleTransactions, ruleToLoad);
                        if (!string.IsNullOrEmpty(codeblocksData))
                        {
                            // Stored before CurrentRule is set below, so the setter skips its save
                            // prompt and the next LoadRule query returns this redone data. The
                            // page is also told that this next load is unsaved.
                            CodeblocksDataFromRedo = codeblocksData;
                            CallSetRuleSavedStatusForNextLoad(false);
                        }
                    }

                    // Always true on undo, so the undo path ends with an empty cache after
                    // OnTransactionUndo has used it.
                    if (codeblocksData == null)
                    {
                        CurrentRuleCache.ClearCache();
                    }

                    if (isRedoAddRule)
                    {
                        _webView.ShowCodeblocksWebView();
                    }

                    CurrentRule = reloadedRule;
                    LoadRuleInWebApp();
                }
            }
        }

        /// <summary>
        /// Answers the browser's question about what is open in the editor by filling the event
        /// args.
        /// </summary>
        private void BrowserRuleInEditor(object sender, RuleInEditorEventArgs e)
        {
            e.Document = CurrentDocument;
            e.Rule = CurrentRule;
        }

        /// <summary>
        /// Restores the rule last tracked as active for the newly activated document, if its name
        /// still resolves to a rule. CurrentDocument is set first because the CurrentRule setter
        /// records the name in the tracker under CurrentDocument.
        /// </summary>
        private void BrowserDocumentActivated(object sender, DocumentActivatedEventArgs e)
        {
            if (e.Document == null)
                return;

            string? tracked = ActiveRuleTracker.Instance.GetActiveRuleName(e.Document);
            if (!string.IsNullOrEmpty(tracked))
            {
                ILmiRule? rule = e.GetRule.Invoke(tracked);
                if (rule != null)
                {
                    CurrentDocument = e.Document;
                    CurrentRule = rule;
                    LoadRuleInWebApp();
                }
            }
        }

        /// <summary>
        /// Prefers the callback the page registered; without one, it refreshes the shared web view
        /// instance.
        /// </summary>
        public void RefreshPanel()
        {
            if (!string.IsNullOrEmpty(_refreshPanelCallbackId) && _webView != null && _webView.WebBrowser != null)
            {
                _webView.WebBrowser.InvokeJavascriptCallback(_refreshPanelCallbackId, true);
            }
            else
            {
                CodeblocksWebView.Instance.Refresh();
            }
        }

        public void ErrorPageRefresh()
        {
            _webView.LoadCodeblocksUrl();
        }

        public int GetServerType()
        {
            return 0;
        }

        public bool IsStaging()
        {
            return false;
        }

        /// <summary>
        /// Opens only well-formed absolute http or https URLs through the shell. Any other scheme,
        /// such as file, is silently ignored, and exceptions from starting the process are shown as
        /// an error message.
        /// </summary>
        public void LaunchBrowser(string url)
        {
            try
            {
                if (Uri.IsWellFormedUriString(url, UriKind.Absolute)
                    && Uri.TryCreate(url, UriKind.Absolute, out Uri? uri)
                    && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    var psi = new ProcessStartInfo(uri.AbsoluteUri);
                    psi.UseShellExecute = true;
                    Process.Start(psi);
                }
            }
            catch (Exception ex)
            {
                iLogicAddInConnector.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Maps a page topic to a help id. For example, "Blocks/messages" becomes MESSAGES, then
        /// INPUT_OUTPUT, then CODEBLOCKS_INPUT_OUTPUT. A null topic or one without the prefix gives
        /// CODEBLOCKS_OVERVIEW, and other suffixes pass through upper-cased, so "Blocks/loops"
        /// gives CODEBLOCKS_LOOPS.
        /// </summary>
        public void LaunchHelp(string? topic)
        {
            string help = "OVERVIEW";
            const string blocks_prefix = "Blocks/";
            if (topic != null && topic.StartsWith(blocks_prefix))
            {
                help = topic.Substring(blocks_prefix.Length).ToUpper();
                if (help == "INPUTOUTPUT" || help == "MESSAGES") // differences between hosts
                {
                    help = "INPUT_OUTPUT";
                }
                else if (help == "WORKSPACE" || help == "RULES" || help == "VBCODE")
                {
                    help = "WORKSPACE_TOOLS";
                }
            }
            help = "CODEBLOCKS_" + help;
            Trace.WriteLine("LaunchHelp: " + help);
            Autodesk.iLogic.Common.Utility.HelpUtility.ShowHelpTopic(iLogicAddInConnector.Application.HelpManager, help, null);
        }

        public void Clear()
        {
        }

        /// <summary>
        /// The handler object is created once and reused; registration is skipped while the browser
        /// does not exist.
        /// </summary>
        public void RegisterWebBrowserCallback()
        {
            if (_Events == null)
            {
                _Events = new _JavascriptCallEvents(this);
            }
            if (_webView != null && _webView.WebBrowser != null)
            {
                _webView.WebBrowser.RegisterCallHandler(_Events);
            }
        }

        CodeblocksHostObject._JavascriptCallEvents? _Events = null;
        /// <summary>
        /// Dispatches the page's commands, queries and callback notifications to the owner. Names
        /// are compared case-insensitively, and unknown names are ignored.
        /// </summary>
        class _JavascriptCallEvents : IWebBrowserJavaScriptCallEvents
        {
            private CodeblocksHostObject _Owner;
            public _JavascriptCallEvents(CodeblocksHostObject owner)
            {
                _Owner = owner;
            }

            public void OnCommandCall(string name, string? jsonParameters)
            {
                if (string.Equals(name, "RefreshPanel", StringComparison.CurrentCultureIgnoreCase))
                {
                    _Owner.RefreshPanel();
                }
                else if (string.Equals(name, "ErrorPageRefresh", StringComparison.CurrentCultureIgnoreCase))
                {
                    _Owner.ErrorPageRefresh();
                }
                else if (string.Equals(name, "LaunchBrowser", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The raw parameter string is used as the URL; LaunchBrowser does the
                    // validation.
                    string url = jsonParameters!;
                    _Owner.LaunchBrowser(url);
                }
                else if (string.Equals(name, "LaunchHelp", StringComparison.CurrentCultureIgnoreCase))
                {
                    _Owner.LaunchHelp(jsonParameters);
                }
                else if (string.Equals(name, "Clear", StringComparison.CurrentCultureIgnoreCase))
                {
                    _Owner.Clear();
                }
                else if (string.Equals(name, "UpdateRuleDataCache", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Stores the page's current rule contents in the cache; this is ignored when
                    // no rule is open.
                    if (_Owner.CurrentRule != null)
                    {
                        _Owner.CurrentRuleCache.CombinedRuleContents = jsonParameters;
                    }
                }
                else if (string.Equals(name, "SaveRule", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (_Owner.CurrentRule != null)
                    {
                        _Owner.CurrentRuleCache.EnsureSaved();
                    }
                }
                else if (string.Equals(name, "RunRule", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Saves first so the run uses the latest contents. Document and rule are
                    // captured now, so later editor changes do not affect the run. The 80 ms
                    // WinForms timer defers the run until the message loop picks it up after this
                    // call returns. Stopping and disposing the timer on its first tick makes the
                    // run happen exactly once.
                    if (_Owner.CurrentDocument != null && _Owner.CurrentRule != null)
                    {
                        _Owner.CurrentRuleCache.EnsureSaved();
                        Document doc = _Owner.CurrentDocument;
                        ILmiRule rule = _Owner.CurrentRule;
                        var runDelayTimer = new System.Windows.Forms.Timer { Interval = 80 };
                        runDelayTimer.Tick += (sender, e) =>
                        {
                            runDelayTimer.Stop();
                            runDelayTimer.Dispose();
                            iLogicAddInConnector.RunRule(doc, rule);
                        };
                        runDelayTimer.Start();
                    }
                }
                else if (string.Equals(name, "CloseRule", StringComparison.CurrentCultureIgnoreCase))
                {
                    _Owner._webView.CloseDockableWindow();
                }
                else if (string.Equals(name, "LoadRuleAcknowledged", StringComparison.CurrentCultureIgnoreCase))
                {
                    _Owner.OnLoadRuleAcknowledged();
                }
                else if (string.Equals(name, "ReturnGeneratedCode", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Generated code is only written to trace output.
                    string? code = jsonParameters;
                    Trace.WriteLine("Generated code:\n" + code);
                }
            }

            /// <summary>
            /// CompileRule without a document or rule, and any unknown name, fall through to the
            /// empty string at the end.
            /// </summary>
            public object? OnQueryCall(string name, string? jsonParameters)
            {
                if (string.Equals(name, "GetRuleName", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (_Owner.CurrentRule == null)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return _Owner.CurrentRule.Name;
                    }
                }
                else if (string.Equals(name, "LoadRule", StringComparison.CurrentCultureIgnoreCase))
                {
                    // This query marks the page as ready and ends any in-flight initial load. Redo
                    // data wins over the rule's stored data, and it is cleared so that it is
                    // served only once. With no rule open, the page gets an empty string.
                    _Owner._webAppReady = true;
                    _Owner._initialLoadInFlight = false;
                    ILmiRule? rule = _Owner.CurrentRule;
                    if (rule != null)
                    {
                        string? codeblocksDataFromRedo = _Owner.CodeblocksDataFromRedo;
                        if (!string.IsNullOrEmpty(codeblocksDataFromRedo))
                        {
                            _Owner.CodeblocksDataFromRedo = null;
                            return codeblocksDataFromRedo;
                        }
                        else
                        {
                            return rule.CodeblocksData;
                        }
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else if (string.Equals(name, "CompileRule", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (_Owner.CurrentDocument != null && _Owner.CurrentRule != null)
                    {
                        // Saving first makes the compile see the latest contents; the result goes
                        // back to the page as JSON.
                        _Owner.CurrentRuleCache.EnsureSaved();
                        var result = iLogicAddInConnector.CompileRule(_Owner.CurrentDocument, _Owner.CurrentRule);
                        return JsonConvert.SerializeObject(result);
                    }
                }
                else if (string.Equals(name, "GetInstalledFonts", StringComparison.CurrentCultureIgnoreCase))
                {
                    return _Owner._cachedFontsJson ?? "{}";
                }
                else if (string.Equals(name, "GetRuleId", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (_Owner.CurrentDocument != null && _Owner.CurrentRule != null)
                    {
                        return RuleUtils.GetRuleId(_Owner.CurrentDocument.FullFileName, _Owner.CurrentRule.Name);
                    }
                    else
                    {
                        return string.Empty;
                    }
                }

                return string.Empty;
            }

            public void OnNotifyCallback(string callbackName, string? callbackId)
            {
                // The login status callback has no effect here.
                if (string.Equals(callbackName, "loginStatusChangeCallback", StringComparison.CurrentCultureIgnoreCase))
                {
                }
                else if (string.Equals(callbackName, "refreshPanelCallback", StringComparison.CurrentCultureIgnoreCase))
                {
                    // A null id stores empty, which makes RefreshPanel use its fallback.
                    _Owner._refreshPanelCallbackId = callbackId ?? string.Empty;
                }
            }
        }

        internal void OnLoadRuleAcknowledged()
        {
            RuleLoadAcknowledged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Calls that take arguments pass a function name plus arguments; calls without arguments
        /// are sent as complete statement text.
        /// </summary>
        internal void CallSetRuleName(string ruleName, bool forRenameOnly = false)
        {
            _webView.WebBrowser.ExecuteJavaScriptAsync("iLogic.setRuleName", ruleName, forRenameOnly);
        }

        internal void CallClearRuleName()
        {
            _webView.WebBrowser.ExecuteJavaScriptAsync("iLogic.clearRuleName();");
        }

        internal void CallLoadRule()
        {
            _webView.WebBrowser.ExecuteJavaScriptAsync("iLogic.loadRule();");
        }

        internal void CallSetCompileResult(string result)
        {
            _webView.WebBrowser.ExecuteJavaScriptAsync("iLogic.setCompileResult", result);
        }

        internal void CallSetRuntimeError(string errorInfo)
        {
            _webView.WebBrowser.ExecuteJavaScriptAsync("iLogic.setRuntimeError", errorInfo);
        }

        internal void CallSetSelectedComponent(string component)
        {
            _webView.WebBrowser.ExecuteJavaScriptAsync("iLogic.setSelectedComponent", component);
        }

        internal void CallEndSelectionByHost()
        {
            _webView.WebBrowser.ExecuteJavaScriptAsync("iLogic.endSelectionByHost();");
        }

        internal void CallSetRuleSavedStatus(bool saved)
        {
            _webView.WebBrowser.ExecuteJavaScriptAsync("iLogic.setRuleSavedStatus", saved);
        }

        /// <summary>
        /// Sets the saved status the page applies on its next load; the redo path uses it to mark
        /// redone data as unsaved.
        /// </summary>
        internal void CallSetRuleSavedStatusForNextLoad(bool saved)
        {
            _webView.WebBrowser.ExecuteJavaScriptAsync("iLogic.setRuleSavedStatusForNextLoad", saved);
        }

        internal void CallGenerateCode(string blocksJson)
        {
            _webView.WebBrowser.ExecuteJavaScriptAsync("iLogic.generateCodeStandalone", blocksJson);
        }

        /// <summary>
        /// After navigation, the next LoadRuleInWebApp sends no JavaScript and the page must query
        /// LoadRule itself.
        /// </summary>
        internal void OnWebAppNavigating()
        {
            _pendingInitialLoad = true;
            _webAppReady = false;
            _initialLoadInFlight = false;
        }

        internal void ResetInitialLoad()
        {
            _pendingInitialLoad = false;
            _initialLoadInFlight = false;
        }

        internal bool IsInitialLoadInFlight => _initialLoadInFlight;

        internal void ShowWebAppNotReadyMessage()
        {
            MessageBox.Show(
                ResourceStrings.WebAppNotReadyMessage,
                ResourceStrings.DockableWindowTitleNoRule,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        /// <summary>
        /// A change in extended document type between loads reloads the page URL; the first
        /// document, when the previous type is 0, does not. The panel title is always updated. When
        /// an initial load is pending, the flag is consumed and in-flight records whether the page
        /// was not yet ready, with no JavaScript sent. Otherwise the page gets the rule name, or a
        /// clear, followed by loadRule.
        /// </summary>
        internal void LoadRuleInWebApp()
        {
            if (CurrentDocument != null)
            {
                int extendedDocumentType = DocumentUtils.ExtendedDocumentType(CurrentDocument);
                if (_previousDocType != 0
                    && extendedDocumentType != _previousDocType)
                {
                    _webView.SimpleLoadUrl();
                }
                _previousDocType = extendedDocumentType;
            }

            _webView.SetRuleNameInPanel(CurrentRule != null ? CurrentRule.Name : string.Empty);

            if (_pendingInitialLoad)
            {
                _pendingInitialLoad = false;
                _initialLoadInFlight = !_webAppReady;
                return;
            }

            if (CurrentRule != null)
            {
                CallSetRuleName(CurrentRule.Name, forRenameOnly: false);
            }
            else
            {
                CallClearRuleName();
            }
            CallLoadRule();
        }

        /// <summary>
        /// Setting the rule prompts to save the previous one unless redo data is pending. The
        /// tracker is updated only for a non-empty name, so clearing the rule keeps the document's
        /// last tracked rule. The cache gets the new rule last, after the prompt has dealt with the
        /// old one.
        /// </summary>
        internal ILmiRule? CurrentRule
        {
            get { return _currentRule; }
            set
            {
                // If not from redo, prompt to save if modified
                if (string.IsNullOrEmpty(CodeblocksDataFromRedo))
                {
                    CurrentRuleCache.PromptToSaveIfModified();
                }

                _currentRule = value;
                _currentRuleName = _currentRule != null ? _currentRule.Name : string.Empty;
                if (!string.IsNullOrEmpty(_currentRuleName))
                {
                    ActiveRuleTracker.Instance.SetActiveRuleName(CurrentDocument!, _currentRuleName);
                }

                CurrentRuleCache.CurrentRule = value;
            }
        }
        ILmiRule? _currentRule = null;
        string? _currentRuleName = null;

        /// <summary>
        /// Lets the cache produce the add-rule record and registers it under the same transaction
        /// id for later undo and redo handling.
        /// </summary>
        internal void SetAddRuleTransactionId(int transactionId)
        {
            RuleTransactionRecord record = CurrentRuleCache.SetAddRuleTransactionId(transactionId);
            AddImportantTransaction(transactionId, record);
        }

        /// <summary>
        /// The cache always mirrors the document set here.
        /// </summary>
        internal Document? CurrentDocument
        {
            get => _currentDocument;
            set
            {
                _currentDocument = value;
                CurrentRuleCache.CurrentDocument = value;
            }
        }
        Document? _currentDocument = null;

        /// <summary>
        /// Ensure the rule editor doesn't reference the document.
        /// </summary>
        /// <param name="doc"></param>
        internal void OnCloseDocument(Document doc)
        {
            // The rule is cleared before the document reference is dropped.
            if (doc == CurrentDocument)
            {
                ClearEditorRule();
                CurrentDocument = null;
            }
        }

        internal void PromptToSaveRuleIfModified()
        {
            if (CurrentDocument != null && CurrentRule != null)
            {
                CurrentRuleCache.PromptToSaveIfModified();
            }
        }

        /// <summary>
        /// Setting CurrentRule to null runs the setter's save prompt, and the loadRule that follows
        /// makes the page query LoadRule, which answers empty.
        /// </summary>
        internal void ClearEditorRule()
        {
            _webView.SetRuleNameInPanel(string.Empty);
            CallClearRuleName();
            CurrentRule = null;
            CallLoadRule();
        }

        /// <summary>
        /// Prompts before clearing, and the document is dropped after the rule is cleared; the
        /// final null rule, with an empty name, leaves the tracker unchanged.
        /// </summary>
        internal void PromptToSaveAndClearRule()
        {
            PromptToSaveRuleIfModified();
            ClearEditorRule();
            CurrentDocument = null;
            CurrentRule = null;
        }
    }
}
