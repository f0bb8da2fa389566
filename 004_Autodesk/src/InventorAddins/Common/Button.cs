using Autodesk.iLogic.Common.Utility;
using Inventor;
using stdole;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.Versioning;

namespace Autodesk.InventorAddins.Common;

/// <summary>
/// Don't use, but needed to register buttons for events
/// </summary>
[CLSCompliant(false)]
public partial class Button
{
	private readonly CommandFactory m_commandFactory;
	private ButtonDefinition m_buttonDefinition;

	public Button(CommandFactory commandFactory, string clientId,
		Inventor.ControlDefinitions controlDefinitions, bool ribbonUIEnabled)
	{
		m_commandFactory = commandFactory;
		// The button's Enabled state follows every CommandEnabledChanged raised by the factory.
		m_commandFactory.CommandEnabledChanged += m_command_CommandEnabledChanged;

		CreateButtonDefinition(clientId, controlDefinitions, ribbonUIEnabled);
	}

	public CommandFactory CommandFactory
	{
		get { return m_commandFactory; }
	}

	public ButtonDefinition ButtonDefinition
	{
		get { return m_buttonDefinition; }
	}

	public void RefreshIcons(bool ribbonUIEnabled)
	{
		IPictureDisp stdIconIPictureDisp, largeIconIPictureDisp;
		GetPictures(out stdIconIPictureDisp, out largeIconIPictureDisp, ribbonUIEnabled);

		// A null picture leaves the current icon in place.
		if (stdIconIPictureDisp != null)
		{
			m_buttonDefinition.StandardIcon = stdIconIPictureDisp;
		}
		if (largeIconIPictureDisp != null)
		{
			m_buttonDefinition.LargeIcon = largeIconIPictureDisp;
		}
	}

	private void GetPictures(out IPictureDisp stdIconIPictureDisp, out IPictureDisp largeIconIPictureDisp, bool ribbonUIEnabled)
	{
		stdIconIPictureDisp = null;
		largeIconIPictureDisp = null;

		Icon icon = m_commandFactory.Icon;
		Icon icon16 = m_commandFactory.Icon16;
		Icon icon32 = m_commandFactory.Icon32;

		// Dedicated _16/_32 resources take priority over scaling the general icon.
		if (icon16 != null)
		{
			// Use the original if available (16x16)
			stdIconIPictureDisp = PictureDispConverter.ToIPictureDisp(icon16);
		}
		else if (icon != null)
		{
			// Otherwise, scale if necessary
			using Icon stdIcon = new(icon, StandardIconSize);
			// The Icon constructor picks the closest image; if its width isn't exactly 16, no
			// standard picture is produced.
			if (stdIcon.Width == StandardIconSize.Width)
			{
				stdIconIPictureDisp = PictureDispConverter.ToIPictureDisp(stdIcon);
			}
		}

		if (icon32 != null)
		{
			// Use the original if available (32x32)
			largeIconIPictureDisp = PictureDispConverter.ToIPictureDisp(icon32);
		}
		else if (icon != null)
		{
			// Otherwise, scale if necessary
			var largeIconSize = GetLargeIconSize(ribbonUIEnabled);
			using Icon stdIcon = new(icon, largeIconSize);
			if (stdIcon.Width == largeIconSize.Width)
			{
				largeIconIPictureDisp = PictureDispConverter.ToIPictureDisp(stdIcon);
			}
		}
	}

	private static Size GetLargeIconSize(bool ribbonUIEnabled)
	{
		if (ribbonUIEnabled)
		{
			// 32x32 with the ribbon UI, 24x24 otherwise.
			return new Size(32, 32);
		}
		else
		{
			return new Size(24, 24);
		}
	}

	/// <summary>
	/// Called when user executes the command/button.
	/// </summary>
	/// <param name="context"></param>
	void ButtonDefinition_OnExecute(NameValueMap context)
	{
		// Each execution runs on a new command instance.
		CommandFactory.CreateCommand().Execute(ButtonDefinition);
	}

	/// <summary>
	/// Called when a command's state changes such as an update to the command's
	/// enabled/disabled state due to a change in the state of the environment.
	/// The host application is responsible for calling Command.UpdateCommandState
	/// to trigger an update since not all state is observable by addins.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void m_command_CommandEnabledChanged(object sender, CommandEnabledEventArgs e)
	{
		// The event can arrive before the button definition exists.
		if (m_buttonDefinition != null)
		{
			m_buttonDefinition.Enabled = e.CommandEnabled;
		}
	}

	private static readonly Size StandardIconSize = new(16, 16);
}
