using Inventor;

namespace GeneralTools
{
	/// <summary>
	/// The variable pitch helix's button on the part tools menu. Its command (the helix request and its dialog) is not
	/// in this build, so the button is off.
	/// </summary>
	internal class PitchHelixButton
	{
		private readonly ButtonDefinition m_ButtonDefinition;

		public PitchHelixButton(string ClientId)
		{
			m_ButtonDefinition = Globals.InventorApplication.CommandManager.ControlDefinitions.AddButtonDefinition("Pitch Helix",
				"GeneralTools:PitchHelix", CommandTypesEnum.kShapeEditCmdType, ClientId,
				"Creates a helix with a varying pitch as a 3D sketch spline", "Pitch Helix");
			m_ButtonDefinition.Enabled = false;
		}

		public void AddButtonToCommandBar(CommandBar CommandBar, long Before)
		{
			CommandBar.Controls.AddButton(m_ButtonDefinition, Before);
		}
	}
}
