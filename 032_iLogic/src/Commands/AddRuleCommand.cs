/*
 * Creates a new rule in the active edit document, either interactively after a name dialog or for
 * an external caller with given text. Both paths end in AddRuleWithOptions. It records the
 * add-rule transaction id in a static field while the rule is created, then either evaluates a
 * plain rule through the edit runner or opens a codeblocks rule in its editor with that id. The
 * interactive path is bracketed by ActivateCommand and TerminateCommand on the user input events.
 */
using System;
using System.Windows.Forms;
using Autodesk.InventorAddins.Common;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.InventorEvents;
using iLogic;
using iLogic.My;
using iLogic.RuleStorage;

namespace iLogic.Commands
{
	[AddinCommandAttribute("AddRule", IconRes="addRule", CommandType=Inventor.CommandTypesEnum.kQueryOnlyCmdType)]
	internal class AddRuleCommand : SimpleCommand
	{
		// Transaction id of the AddRuleTransaction event
		private static int _addRuleTransactionId = 0;


		public AddRuleCommand()
            : base(StandardAddInServer.Instance.Application)
		{
		}

		protected override void OnExecute()
		{
			AddRule(StandardAddInServer.Instance);
		}

		internal static void AddRule(StandardAddInServer iLogicAddin)
		{
			var doc = iLogicAddin.Application.ActiveEditDocument;
			if (doc is null)
				return;

			iLogicAddin.MyUserInputEvts.ActivateCommand();

			try
			{
                // prompt user for new rule name
                string newRuleName = null;
				bool useCodeblocks;

                using (var ruleNameDlg = new ParamGroupNameDialog(doc, iLogicDataTypeId.kRuleLanguage))
                {
                    // A cancelled dialog or an empty name ends the command without creating a
                    // rule; the finally block still terminates the command.
                    if (ruleNameDlg.ShowDialog() != DialogResult.OK || ruleNameDlg.RuleName.Length <= 0)
                        return;
                    // get new rule name
                    newRuleName = ruleNameDlg.RuleName;
					// In case the user has toggled the checkbox
					useCodeblocks = ruleNameDlg.UseCodeblocks;
                }

				AddRuleWithOptions(doc, newRuleName, string.Empty, useCodeblocks);
			}
			catch (Exception ex)
			{
                ShowExceptionDialogLauncher.ShowException(ex, My.Resources.Titles.AddiLogicRule);
            }
			finally
			{
				iLogicAddin.MyUserInputEvts.TerminateCommand();
			}
		}
		
		// AddRule-function for external apps
		internal static bool AddRule(Inventor.Document doc, string ruleName, string ruleText)
		{
			return AddRuleWithOptions(doc, ruleName, ruleText, false);
		}
		
		private static bool AddRuleWithOptions(Inventor.Document doc, string ruleName, string ruleText, bool useCodeblocks)
		{
			try
			{
				if (useCodeblocks)
				{
					Autodesk.iLogic.Codeblocks.RuleEditor.EditorLauncher.PromptToSaveRuleIfNecessary();
				}


                RuleEvalErrorList errorList = new RuleEvalErrorList();
				RuleOptions ruleOptions = new RuleOptions();

				// Reset so that an id left by an earlier call is not passed to the editor when no
				// event fires this time.
				_addRuleTransactionId = 0;

				// The handler is removed in the finally block, so the static subscription lasts
				// only for this one creation, even if it throws.
				RuleTransactionEvents.AddRuleTransaction += RuleTransactionEvents_AddRuleTransaction;
				RuleInDocument ruleInDoc = null;
				try
				{

				// Create and save the new rule
                ruleInDoc = DocumentRuleListUtil.AddRule(doc, ruleName, useCodeblocks, ruleText, ruleOptions, true, errorList);

				}
				finally
				{
					RuleTransactionEvents.AddRuleTransaction -= RuleTransactionEvents_AddRuleTransaction;
				}

				if (ruleInDoc is null)
				{
					// the rule could not be created, so show a msg
					MessageBox.Show(
					    My.Resources.ExceptionMsgs.CouldNotCreateARule, 
                        My.Resources.Titles.iLogic, 
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}

				if (!useCodeblocks)
				{
					// Finish, by evaluating the rule
					var runRule = new EditRuleRunner(doc);
					runRule.RuleModifyAndEval(ruleInDoc, true, out bool errOrStop);
					// If the runner reports an error or stop and the rule text is still empty, the
					// rule is deleted and false is returned, so no empty rule is left behind.
					if (errOrStop && string.IsNullOrEmpty(ruleInDoc.RuleText))
					{
						// iLogic error or stop during evaluation and the rule is empty, delete it
						DocumentRuleListUtil.DeleteRule(ruleInDoc, doc);
						return false;
					}

					iLogicRuleBrowserNotify.Refresh();
				}
				else
				{

				BrowserRefreshWithOurRuleObject(doc, ruleInDoc);

				// The editor gets the transaction id recorded during creation, or 0 if no event
				// supplied one.
				EditRuleCommand.EditCodeblocksRule(doc, ruleInDoc, _addRuleTransactionId);
				}

				return true;
			}
			catch (Exception ex)
			{
				ShowExceptionDialogLauncher.ShowException(ex, My.Resources.Titles.AddiLogicRule);
                return false;
            }
		}

		private static void RuleTransactionEvents_AddRuleTransaction(object sender, RuleTransactionEventArgs e)
		{
			_addRuleTransactionId = e.TransactionId;
		}

		private static void BrowserRefreshWithOurRuleObject(Inventor.Document doc, RuleInDocument ruleInDoc)
		{
			// During the refresh below, this handler tells the browser which document and rule are
			// in the editor; it is attached only for the duration of that call.
			EventHandler<RuleInEditorEventArgs> ruleInEditorEventsHandler =
				(sender, e) =>
					{
						e.Document = doc;
						e.Rule = ruleInDoc;
					};

			IlogicBrowserRuleDataEvents.RuleInEditor += ruleInEditorEventsHandler;
			try
			{
				iLogicRuleBrowserNotify.Refresh();
			}
			finally
			{
				IlogicBrowserRuleDataEvents.RuleInEditor -= ruleInEditorEventsHandler;
			}
		}
	}
}
