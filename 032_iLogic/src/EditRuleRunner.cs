/*
 * Lets the user edit a rule in a dialog and, if asked, run it right after, inside one conditional
 * transaction for the whole session. Each pass builds a fresh evaluation container and dialog from
 * the current rule, then detaches the container. If a run fails, the dialog reopens at the error
 * line. The loop ends when a pass leaves a zero status or the user cancels.
 */
using System;
using Inventor;
using iLogic.Utility;
using iLogic.My.Resources;

namespace iLogic
{
    internal class EditRuleRunner
    {
        private readonly Document m_doc;

        private readonly RuleEditAndRun edRun;

        internal EditRuleRunner(Document doc)
        {
            this.m_doc = doc;
            edRun = new RuleEditAndRun(doc);
        }

        /// <summary>
        /// Returns the status of the last pass, which is zero after a cancel, a suppressed rule or
        /// a run the user did not ask for; cancelled becomes true only when the dialog closes
        /// without OK.
        /// </summary>
        internal int RuleModifyAndEval(ILmiRule rule, bool allowRunAfterEdit, out bool cancelled)
        {
            cancelled = false;
            StandardAddInServer.Instance.RunningRules_Clear();
            StandardAddInServer.Instance.SaveSilentOperation();
            RuleEvalStatus evalStatus = new RuleEvalStatus();
            RuleEvalErrorList errList = new RuleEvalErrorList();
            // One transaction spans every pass of the loop and is ended only once, after it; the
            // last argument tells whether the rule is stored in the document.
            ConditionalTransaction trans = new ConditionalTransactionWithIdInform(StandardAddInServer.Instance.Application, m_doc, StringsA1.EditRule, rule is iLogic.RuleStorage.RuleInDocument);
            try
            {
                do
                {
                    string ruleText = rule.RuleText;
                    var flags = rule.RuleOptions;
                    RuleEvalContainer ec = new RuleEvalContainer(rule, m_doc, errList);
                    try
                    {
                        using (EditRuleDialog ed = new EditRuleDialog(m_doc, rule.Name, ec, trans, allowRunAfterEdit))
                        {
                            ed.RuleTextBox.Text = ruleText;
                            ed.SetRuleFlags(flags);
                            if (evalStatus.status != 0)
                                ed.CurrentLineNum = (evalStatus.errLineNum - 1);
                            if (ed.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                if (rule != ec.Rule)
                                    rule = ec.Rule; // when the rule is not yet stored to doc, the rule object stays the same (and only the text is changed)
                                flags = rule.RuleOptions;
                                // A suppressed rule is never run, so its status is cleared and the
                                // loop can end.
                                if (allowRunAfterEdit && !flags.IsSuppressed && ed.RunRuleAfterClosing)
                                {
                                    // A nonzero result sends the loop round again, reopening the
                                    // editor with the same container's rule.
                                    evalStatus = edRun.RuleEvaluate(ec);
                                    Autodesk.iLogic.Core.iLogicCentral.Instance.ClearErrorDisabling();
                                }
                                else
                                    evalStatus = new RuleEvalStatus();
                            }
                            else
                            {
                                cancelled = true;
                                break;
                            }
                        }
                    }
                    finally
                    {
                        ec.Detach();// this is called forcibly to make sure no event stays active, even if an event handler fails with an unhandled exception
                    }
                } while (evalStatus.status != 0);
            }
            catch (System.Exception ex)
            {
                // The transaction is aborted here, yet End below is still called on this path, and
                // the status of the last completed pass is returned.
                trans.Abort();
                ShowExceptionDialogLauncher.ShowException(ex, StringsA1.EditRule);
            }
            trans.End();
            return evalStatus.status;
        }
    }
}
