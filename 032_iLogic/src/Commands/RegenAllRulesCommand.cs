/*
 * Regenerates all rules of the active edit document through UtilitiesExec.RegenAllRules and does
 * nothing when no document is being edited.
 */
using Autodesk.InventorAddins.Common;
using Inventor;

namespace iLogic.Commands
{
	[Autodesk.InventorAddins.Common.AddinCommand("RegenAllRules", IconRes = "regenAllRules", CommandType = CommandTypesEnum.kShapeEditCmdType)]
	internal class RegenAllRulesCommand : SimpleCommand
	{
		public RegenAllRulesCommand() : base(StandardAddInServer.Instance.Application)
		{
		}

		protected override void OnExecute()
		{
			var doc = CadDocUtil.GetActiveEditDoc(StandardAddInServer.Instance.Application);
			if (doc == null)
				return;

			UtilitiesExec.RegenAllRules(doc, StandardAddInServer.Instance);
		}
	}
}
