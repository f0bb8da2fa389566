/*
 * Opens a rule for editing, either from the rule chosen in the tree-edit dialog or from other
 * commands. Plain rules, and any rule while codeblocks is disabled, go through the
 * edit-and-evaluate runner. Codeblocks rules go to the codeblocks editor after its initialization
 * is ensured.
 */
using System.Runtime.CompilerServices;
using Autodesk.InventorAddins.Common;
using Autodesk.iLogic.Core.InventorEvents;
using iLogic;

namespace iLogic.Commands
{
	[AddinCommand("EditRule", IconRes="addRule", CommandType=Inventor.CommandTypesEnum.kQueryOnlyCmdType)]
	internal class EditRuleCommand : SimpleCommand
	{
		public EditRuleCommand()
            : base(StandardAddInServer.Instance.Application)
		{
		}

		protected override void OnExecute()
		{
			var nonModalDlg = StandardAddInServer.Instance.NonModalDlgs.GetDialog("TreeEdit") as IlogicBrowserTreeEditDialog;
			if(nonModalDlg is object)
			{
				var rule = nonModalDlg.GetSelectedRule();
				EditRule(base.ThisApplication.ActiveEditDocument, rule);
			}
		}

		internal static void EditRule(Inventor.Document doc, ILmiRule rule)
		{
			// A null or invalid rule is ignored; a valid rule is refreshed before editing starts.
			if (rule is object && rule.IsValid())
			{
				rule.Refresh();

				// Start editing the rule text
				if (!rule.IsCodeblocks || !Autodesk.iLogic.Core.RuleStorage.CodeblocksOption.Enabled)
				{
					var runRule = new EditRuleRunner(doc);
					runRule.RuleModifyAndEval(rule, true, out bool errOrStop);
				}
				else
				{
					EditCodeblocksRule(doc, rule);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		internal static void EditCodeblocksRule(Inventor.Document doc, ILmiRule rule, int addRuleTransactionId = 0)
		{
			StandardAddInServer.Instance.EnsureCodeblocksInitialization();

			var codeblocksEditorLauncher = new Autodesk.iLogic.Codeblocks.RuleEditor.EditorLauncher(doc);
			codeblocksEditorLauncher.EditRule(rule, addRuleTransactionId, true);
		}

		internal static bool EditRuleInDocumentIsAllowed()
		{
			// Editing is allowed exactly when the EditRule button is enabled.
			return StandardAddInServer.Instance.GetCommandButton("EditRule").ButtonDefinition.Enabled;
		}
	}
}
