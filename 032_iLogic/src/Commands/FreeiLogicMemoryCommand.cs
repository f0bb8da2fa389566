/*
 * Removes all shared variables and unloads the loaded rule code, with no confirmation and no need
 * for an open document.
 */
using Autodesk.InventorAddins.Common;
using Autodesk.iLogic.Core;
using iLogic;

namespace iLogic.Commands
{
	[AddinCommand("FreeILogicMemory", IconRes="freeILogicMemory")]
	internal class FreeiLogicMemoryCommand : SimpleCommand
	{
		public FreeiLogicMemoryCommand()
            : base(StandardAddInServer.Instance.Application)
		{
		}

		protected override void OnExecute()
		{
			iLogicCentral.Instance.SharedVariables.RemoveAll();
			UtilitiesExec.UnloadRuleCode(StandardAddInServer.Instance);
		}
	}
}
