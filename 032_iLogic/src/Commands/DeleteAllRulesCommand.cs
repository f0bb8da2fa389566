/*
 * Deletes every rule in the active edit document after the user confirms, then refreshes the rule
 * browser so that the rules disappear from it.
 */
using Autodesk.InventorAddins.Common;
using Autodesk.iLogic.Core;
using iLogic.RuleStorage;
using iLogic;

namespace iLogic.Commands
{
	[AddinCommand("DeleteAllRules", IconRes="deleteAllRules", CommandType=Inventor.CommandTypesEnum.kQueryOnlyCmdType)]
	internal class DeleteAllRulesCommand : SimpleCommand
	{
		public DeleteAllRulesCommand()
            : base(StandardAddInServer.Instance.Application)
		{
		}

		protected override void OnExecute()
		{
			var doc = CadDocUtil.GetActiveEditDoc(StandardAddInServer.Instance.Application);
			// With no active edit document, or when the user declines the confirmation, nothing is
			// changed.
			if (doc is null)
				return;

			if (!UtilitiesExec.ConfirmDelete(doc))
				return;

			RuleDeleter.DeleteAllRules(doc, iLogicCentral.Instance, true);

			iLogicRuleBrowserNotify.Refresh();
		}
	}
}
