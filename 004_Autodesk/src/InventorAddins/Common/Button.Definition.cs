using Inventor;
using stdole;

namespace Autodesk.InventorAddins.Common;

public partial class Button
{
	/// <summary>
	/// Creates the host's button definition from the factory's names, texts and icons and runs the
	/// command when the button is clicked.
	/// </summary>
	private void CreateButtonDefinition(string clientId, ControlDefinitions controlDefinitions, bool ribbonUIEnabled)
	{
		IPictureDisp stdIconIPictureDisp, largeIconIPictureDisp;
		GetPictures(out stdIconIPictureDisp, out largeIconIPictureDisp, ribbonUIEnabled);

		m_buttonDefinition = controlDefinitions.AddButtonDefinition(m_commandFactory.DisplayName,
			m_commandFactory.InventorInternalName, m_commandFactory.InventorCommandType, clientId,
			m_commandFactory.Description, m_commandFactory.TooltipText,
			stdIconIPictureDisp, largeIconIPictureDisp);
		m_buttonDefinition.OnExecute += ButtonDefinition_OnExecute;
	}

	/// <summary>
	/// Stops following the factory and the host's button (the add-in is going away).
	/// </summary>
	public void Detach()
	{
		m_commandFactory.CommandEnabledChanged -= m_command_CommandEnabledChanged;
		m_buttonDefinition.OnExecute -= ButtonDefinition_OnExecute;
	}
}
