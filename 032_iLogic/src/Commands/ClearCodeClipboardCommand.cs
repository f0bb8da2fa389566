/*
 * Toolbar command that empties the code clipboard; it checks no document or selection first.
 */
using Autodesk.InventorAddins.Common;
using iLogic.ManagedDrawing;

namespace iLogic.Commands
{
	[AddinCommand("ClearCodeClipboard", IconRes = "", CommandType=Inventor.CommandTypesEnum.kFileOperationsCmdType)]
	internal class ClearCodeClipboardCommand : SimpleCommand
	{
		public ClearCodeClipboardCommand()
            : base(StandardAddInServer.Instance.Application)
		{
		}

		protected override void OnExecute()
		{
			CodeClipboard.Clear();
		}
	}
}
