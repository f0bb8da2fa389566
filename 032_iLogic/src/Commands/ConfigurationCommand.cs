/*
 * Shows the configuration dialog modally, either from the command button with no owner or through
 * the static ShowDialog with an owner window handle.
 */
using System;
using System.Windows.Forms;
using Autodesk.InventorAddins.Common;
using iLogic;

namespace iLogic.Commands
{
	[AddinCommand("Configuration", IconRes="iLogicConfiguration")]
	internal class ConfigurationCommand : SimpleCommand
	{
		
		public ConfigurationCommand()
            : base(StandardAddInServer.Instance.Application, false)
		{
		}

		protected override void OnExecute()
		{
			ShowDialog(IntPtr.Zero);
		}

		internal static DialogResult ShowDialog(IntPtr owner)
		{
			// This dialog could be invoked from API without using an addin command
			using(var dlg = new IlogicConfigurationDialog())
			{
				// The dialog's result is returned after it closes, and the dialog is then
				// disposed.
				dlg.OwnerDialog = owner;
				return dlg.ShowDialog();
			}
		}
	}
}
