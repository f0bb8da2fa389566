/*
 * Opens the iLogic rule browser by forcing its visibility, enabling dialogs where required and
 * then showing the dockable window non-modally.
 */
using Autodesk.InventorAddins.Common;
using Inventor;
using iLogic.MainDialogs;

namespace iLogic.Commands
{
	[Autodesk.InventorAddins.Common.AddinCommand("RuleBrowser", IconRes = "iLogicBrowser", CommandType = CommandTypesEnum.kShapeEditCmdType)]
	internal class TreeEditorCommand : SimpleCommand
	{
		public TreeEditorCommand() : base(StandardAddInServer.Instance.Application, showHelp: false)
		{
		}

		protected override void OnExecute()
		{
			var addin = StandardAddInServer.Instance;
			addin.EnsureRuleBrowser(forceVisibility: true);
			addin.MyUserInputEvts.EnableDialogsIfRequired(null);
			// If a "TreeEdit" dialog is already up, the method returns so a second window is not
			// opened.
			if (addin.NonModalDlgs.DialogIsUp("TreeEdit"))
				return;

			iLogicBrowserDockableWindow.ShowNonModal();
		}
	}
}
