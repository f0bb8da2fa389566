/*
 * Registers the spell check button under the add-in's client id. Its clicks go to a CheckSpellCmd
 * that lives as long as the button.
 */
using Inventor;

namespace GeneralTools
{
	/// <summary>
	/// The spell check's button: a click runs the spell check command.
	/// </summary>
	internal class CheckSpellButton
	{
		private readonly ButtonDefinition m_ButtonDefinition;
		private readonly CheckSpellCmd m_CheckSpellCmd = new CheckSpellCmd();

		public CheckSpellButton(string ClientId)
		{
			m_ButtonDefinition = Globals.InventorApplication.CommandManager.ControlDefinitions.AddButtonDefinition("Check Spelling",
				"GeneralTools:CheckSpell", CommandTypesEnum.kNonShapeEditCmdType, ClientId,
				"Checks the spelling of the selected notes, text boxes and dimensions", "Check Spelling");
			// The command object handles OnExecute itself, and m_CheckSpellCmd keeps it
			// referenced.
			m_ButtonDefinition.OnExecute += m_CheckSpellCmd.OnExecute;
		}

		public void AddButtonToCommandBar(CommandBar CommandBar, long Before)
		{
			// Before goes to the host unchanged; Activate passes 0.
			CommandBar.Controls.AddButton(m_ButtonDefinition, Before);
		}
	}
}
