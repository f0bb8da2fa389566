/*
 * Adds a trigger parameter to the active edit document, or increments it (doIncrement true), and
 * does nothing when no document is being edited.
 */
using Autodesk.InventorAddins.Common;
using Inventor;

namespace iLogic.Commands
{
	[Autodesk.InventorAddins.Common.AddinCommand("Trigger", IconRes = "trigger", CommandType = CommandTypesEnum.kShapeEditCmdType)]
	internal class TriggerCommand : SimpleCommand
	{
		public TriggerCommand() : base(StandardAddInServer.Instance.Application)
		{
		}

		protected override void OnExecute()
		{
			var doc = CadDocUtil.GetActiveEditDoc(ThisApplication);
			if (doc == null)
				return;

			TriggerParamExec.AddOrIncrementTrigger(doc, doIncrement: true);
		}
	}
}
