/*
 * Shows or hides every named entity label of the active edit document. ShowLabels and HideLabels
 * differ only in the flag they pass. OnExecute first migrates older names under its own
 * transaction name, then switches to the command's name, applies show or hide, and refreshes the
 * entity name browser.
 */
using Autodesk.InventorAddins.Common;
using Autodesk.iLogic.UI;
using Inventor;
using iLogic.EntityNameStorage;
using iLogic.My.Resources;
using System;

namespace iLogic.Commands
{
	internal class ShowHideAllCommand : SimpleCommand
	{
		private bool m_show;

		public ShowHideAllCommand(bool show) : base(StandardAddInServer.Instance.Application)
		{
			m_show = show;
		}

		protected override void OnExecute()
		{
			// An active flat pattern stops the command before any transaction starts.
			var template = ThisApplication.ActiveEditObject as FlatPattern;
			if (template != null)
				return; // Operation canceled

			var addin = StandardAddInServer.Instance;
			// ActivateCommand is paired with TerminateCommand in the finally block, so the
			// user-input command state is always ended, even when an exception occurs.
			addin.MyUserInputEvts.ActivateCommand();
			try
			{
				var attSet = new EntityNameStorage.EntityNameListAttributeSet(ThisApplication.ActiveEditDocument, ThisApplication);
				attSet.SetTransactionName(StringsA1.MigrateETONames);
				attSet.MigrateETONames();
				attSet.SetTransactionName(this.CommandDisplayName);
				attSet.ShowHideAll(m_show);
				addin.EntityNameBrowserUpdate(false, true);
			}
			catch (Exception ex)
			{
				// Failures are reported in a dialog and not rethrown.
				ShowExceptionDialogLauncher.ShowException(ex, CommandDisplayName);
			}
			finally
			{
				addin.MyUserInputEvts.TerminateCommand();
			}
		}
	}

	[Autodesk.InventorAddins.Common.AddinCommand("ShowLabels", IconRes = "geometryAllOn", CommandType = CommandTypesEnum.kNonShapeEditCmdType)]
	internal class ShowNamedLabelsCommand : ShowHideAllCommand
	{
		public ShowNamedLabelsCommand() : base(true)
		{
		}
	}

	[Autodesk.InventorAddins.Common.AddinCommand("HideLabels", IconRes = "geometryAllOff", CommandType = CommandTypesEnum.kNonShapeEditCmdType)]
	internal class HideNamedLabelsCommand : ShowHideAllCommand
	{
		public HideNamedLabelsCommand() : base(false)
		{
		}
	}
}
