/*
 * Routes compile results, runtime errors and successful runs of Codeblocks rules to the Codeblocks
 * web host object as JSON, and tells the raiser of the visibility event not to show a result
 * itself when this panel will. The constructor subscribes to three iLogic rule events, the iLogic
 * execution-error event and document close; Detach removes the same five handlers.
 * WeWillShowResult decides whether a result belongs to the rule and document the host is showing,
 * and it may first load the rule into the editor. A set of rules that have already reported
 * success keeps repeated successful runs from resetting the panel.
 */
using System;
using System.Collections.Generic;
using Inventor;
using iLogic;
using Autodesk.iLogic.Codeblocks;
using Autodesk.iLogic.Codeblocks.Client;
using Autodesk.iLogic.Core.RuleProcessing;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.InventorEvents;
using System.Diagnostics;
using System.Threading;

namespace Autodesk.iLogic.Codeblocks.RuleEditor
{
    // When we press Save in the RuleEditor, we trigger an evaluation which
    // compiles the rule to check for errors.
    // We also can get error messages from runtime errors i.e. running the rule.
    internal class CompileAndRunErrorDisplayer
    {
        /// <summary>
        /// Reset before each rule load and set by the host's RuleLoadAcknowledged handler; the wait
        /// loop in WeWillShowResult polls it.
        /// </summary>
        private bool _ruleLoadAcknowledged = false;
        /// <summary>
        /// A rule's entry is removed when it compiles, when it fails at runtime or when its
        /// document closes, so its next successful run reaches the panel again.
        /// </summary>
        private HashSet<global::iLogic.RuleStorage.RuleInDocumentForEqualsTest> _ruleRunSuccess = new HashSet<global::iLogic.RuleStorage.RuleInDocumentForEqualsTest>();

        /// <summary>
        /// The handlers stay attached to these events until Detach is called.
        /// </summary>
        internal CompileAndRunErrorDisplayer()
        {
            global::iLogic.RuleEvalContainer.RuleCompileResult += OnRuleCompileResult;
            global::iLogic.RuleEvalContainer.RuleCompileResultVisibility += OnRuleCompileResultVisibility;
            iLogicCentral.Instance.RuleExecutionError += OnRuleExecutionError;
            global::iLogic.RuleEvalContainer.RuleSuccess += OnRuleRunSuccess;
            OnCloseDocumentWrapper.OnCloseDocument += OnCloseDocument;
        }

        private void OnRuleCompileResultVisibility(object sender, RuleResultVisibilityOverride e)
        {
            // Passing true means that answering this may load the rule into the editor.
            var (will_show, _) = WeWillShowResult(e.Rule, e.Document, true);

            if (will_show)
            {
                // The Codeblocks panel will display this result, so the default display is turned
                // off.
                e.DoShow = false;
            }
        }

        private void OnRuleCompileResult(object sender, RuleCompileResultEventArgs e)
        {
            // Clearing first means the next successful run of this rule is passed on again.
            ClearRuleRunSuccess( e.Rule );
            // Only failed compiles may switch the editor to this rule; a successful compile is
            // shown only if the rule is already loaded.
            var isError = e.Status != RuleCompileResult.CompilationSuccess;
            var (will_show, cbho) = WeWillShowResult( e.Rule , e.Document , isError );
            if (!will_show)
            {
                return;
            }

            var cs = new global::iLogic.SimplifiedCompileStatus( e.Status , e.ErrorList );
            cbho.CallSetCompileResult( Newtonsoft.Json.JsonConvert.SerializeObject( cs ) );
        }

        private void OnRuleExecutionError( object sender , RuleErrorWithLineNumbersEventArgs e )
        {
            ClearRuleRunSuccess( e.Rule );
            var (will_show, cbho) = WeWillShowResult( e.Rule , e.Document , true );
            if (!will_show)
            {
                return;
            }

            // The line number falls back to 1 when the error has no line information.
            var error = new SimplifiedRuntimeError( e );
            cbho.CallSetRuntimeError( Newtonsoft.Json.JsonConvert.SerializeObject( error ) );
        }

        private void OnRuleRunSuccess( object sender , RuleSuccessEventArgs e )
        {
            if (e.Rule.IsCodeblocks)
            {
                if (e.Rule is global::iLogic.RuleStorage.RuleInDocument ruleInDocument)
                {
                    var entry2 = new global::iLogic.RuleStorage.RuleInDocumentForEqualsTest( ruleInDocument );
                    // A rule already in the set has had its success shown since its last compile
                    // or error, so nothing more is done.
                    if (_ruleRunSuccess.Contains( entry2 ))
                    {
                        return;
                    }
                    _ruleRunSuccess.Add( entry2 );
                }
            }
            // Success never loads a rule; it is shown only for the rule already in the editor.
            var (will_show, cbho) = WeWillShowResult( e.Rule , e.Document , false );
            if (!will_show)
            {
                return;
            }

            // not clear why we do this but I find that if I don't, we end up in some situation where we lose the ability
            // to show the cblockshost in the viewport
            cbho.CallSetRuntimeError( string.Empty );
        }

        /// <summary>
        /// Returns whether the panel will show the result and the host object to send it to; a
        /// false result always comes with a null host.
        /// </summary>
        private (bool , CodeblocksHostObject) WeWillShowResult( global::iLogic.ILmiRule rule , Document doc , bool doLoadRule )
        {
            if (!rule.IsCodeblocks)
            {
                return (false, null); // tell other event subscribers to show the message because it's not ours
            }

            CodeblocksWebView cbwv = CodeblocksWebView.Instance; // a Singleton that also forces creation of the webview if needed
 
            var cbho = cbwv.GetHostObject(); // a Singleton
            if (cbho == null)
            {
                return(false, null);
            }

            // A different document always returns false, even when loading is allowed.
            if (cbho.CurrentDocument != doc || (cbho.CurrentRule != rule && !doLoadRule))
            {
                return (false , null);
            }

            if (cbho.CurrentRule != rule && doLoadRule)
            {
                var e = new EditorLauncher( doc );
                // Cleared before subscribing so that an earlier acknowledgement is not counted.
                _ruleLoadAcknowledged = false;
                EventHandler onEventHandler = (sender, e) => _ruleLoadAcknowledged = true;
                cbho.RuleLoadAcknowledged += onEventHandler;
                e.EditRule( rule , 0 , allowRunAfterEdit : true );
                var app = iLogicAddInConnector.Application;
                // Pumps Inventor UI events up to 99 times with 20 ms sleeps, roughly two seconds,
                // so the acknowledgement can arrive while this waits; on timeout it carries on
                // anyway.
                for (var i = 1; i < 100; ++i)
                {
                    app.UserInterfaceManager.DoEvents();
                    if (_ruleLoadAcknowledged)
                    {
                        Trace.WriteLine($"rule load acknowledged at iteration {i}");
                        break;
                    }
                    Thread.Sleep(20);
                }
                // Unsubscribed whether or not the acknowledgement came.
                cbho.RuleLoadAcknowledged -= onEventHandler;
            }
            else if (doLoadRule) // implicitly if cbho.CurrentRule == rule && doLoadRule
            {
                cbwv.ShowCodeblocksWebView();
            }

            // Even after loading the rule, nothing is shown unless the Inventor panel is visible.
            return (cbwv.IsInventorPanelVisible(), cbho);
        }

        private void ClearRuleRunSuccess( global::iLogic.ILmiRule rule )
        {
            if (rule.IsCodeblocks)
            {
                if (rule is global::iLogic.RuleStorage.RuleInDocument ruleInDocument)
                {
                    var entry = new global::iLogic.RuleStorage.RuleInDocumentForEqualsTest( ruleInDocument );
                    _ruleRunSuccess.Remove( entry );
                }
            }
        }

        private void OnCloseDocument( object sender , CloseDocumentEventArgs e )
        {
            if (e.BeforeOrAfter == EventTimingEnum.kAfter)
            {
                // Handled only after the close, dropping every entry for the closed document.
                _ruleRunSuccess.RemoveWhere( entry => entry.Document == e.DocumentObject );
            }
        }

        internal void Detach()
        {
            global::iLogic.RuleEvalContainer.RuleCompileResult -= OnRuleCompileResult;
            global::iLogic.RuleEvalContainer.RuleCompileResultVisibility -= OnRuleCompileResultVisibility;
            iLogicCentral.Instance.RuleExecutionError -= OnRuleExecutionError;
            global::iLogic.RuleEvalContainer.RuleSuccess -= OnRuleRunSuccess;
            OnCloseDocumentWrapper.OnCloseDocument -= OnCloseDocument;
        }
    }
}
