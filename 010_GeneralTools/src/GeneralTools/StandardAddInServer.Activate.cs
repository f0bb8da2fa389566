/*
 * Activate stores the host application in Globals first, because both button constructors read it.
 * It then subscribes to the reset events and, only on first load, places the buttons. Deactivate
 * removes those subscriptions and clears the references.
 */
using Inventor;

namespace GeneralTools.GeneralTools
{
	/// <summary>
	/// The add-in's start and end: its buttons, on the part and drawing tools menus the first time, and again whenever
	/// the user resets the command bars.
	/// </summary>
	public partial class StandardAddInServer
	{
		public void Activate(ApplicationAddInSite AddInSiteObject, bool FirstTime)
		{
			Globals.InventorApplication = AddInSiteObject.Application;
			// The class's GUID, upper-cased and wrapped in braces, serves as the client id for
			// both buttons.
			m_AddInCLSIDString = "{" + GetType().GUID.ToString().ToUpperInvariant() + "}";
			m_CheckSpellButton = new CheckSpellButton(m_AddInCLSIDString);
			m_PitchHelixButton = new PitchHelixButton(m_AddInCLSIDString);

			m_UserInterfaceEvents = Globals.InventorApplication.UserInterfaceManager.UserInterfaceEvents;
			m_UserInterfaceEvents.OnResetCommandBars += UserInterfaceEvents_OnResetCommandBars;
			m_UserInterfaceEvents.OnResetRibbonInterface += UserInterfaceEvents_OnResetRibbonInterface;

			// Later loads skip this and leave the earlier placement in place.
			if (FirstTime)
			{
				CommandBars commandBars = Globals.InventorApplication.UserInterfaceManager.CommandBars;
				// Both menus are looked up by name, and each call passes 0 as Before.
				m_CheckSpellButton.AddButtonToCommandBar(commandBars["PartToolsMenu"], 0L);
				m_CheckSpellButton.AddButtonToCommandBar(commandBars["DrawingMangerToolsMenu"], 0L);
				m_PitchHelixButton.AddButtonToCommandBar(commandBars["PartToolsMenu"], 0L);
			}
		}

		public void Deactivate()
		{
			m_UserInterfaceEvents.OnResetCommandBars -= UserInterfaceEvents_OnResetCommandBars;
			m_UserInterfaceEvents.OnResetRibbonInterface -= UserInterfaceEvents_OnResetRibbonInterface;
			m_UserInterfaceEvents = null;
			m_CheckSpellButton = null;
			m_PitchHelixButton = null;
			// Cleared last; a new Activate sets it again before creating the buttons.
			Globals.InventorApplication = null;
		}
	}
}
