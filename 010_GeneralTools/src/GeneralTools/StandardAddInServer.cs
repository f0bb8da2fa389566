/*
 * Inventor add-in class, exposed to COM through its GUID and ProgId. When Inventor resets its
 * command bars, the reset handler walks every bar. It adds m_CheckSpellButton to the bars named
 * PartToolsMenu and DrawingMangerToolsMenu, and m_PitchHelixButton to PartToolsMenu alone. Both
 * button fields must already be set when the event fires, and any exception in the walk is caught
 * and dropped.
 */
using Inventor;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;

namespace GeneralTools.GeneralTools
{
	[Guid("95413AE5-1C63-4373-A614-2649F5BF8AA6")]
	[ProgId("GeneralTools.StandardAddInServer")]
	public partial class StandardAddInServer : Inventor.ApplicationAddInServer
	{
		private CheckSpellButton m_CheckSpellButton;
		private PitchHelixButton m_PitchHelixButton;
		private UserInterfaceEvents m_UserInterfaceEvents;

		private string m_AddInCLSIDString;

		public StandardAddInServer()
		{
		}

		public object Automation
		{
			get
			{
				// Returning null means the add-in offers no automation object to other clients.
				return null;
			}
		}

		public void ExecuteCommand(int CommandID)
		{
		}

		public void UserInterfaceEvents_OnResetCommandBars(ObjectsEnumerator CommandBars, NameValueMap Context)
		{
			try
			{

				CommandBar oCommandBar;
				IEnumerator CommandBarEnumerator = null;
				try
				{
					CommandBarEnumerator = CommandBars.GetEnumerator();
					while (CommandBarEnumerator.MoveNext())
					{
						oCommandBar = (CommandBar)CommandBarEnumerator.Current;

						// Names are compared case-sensitively, and the non-short-circuit |
						// evaluates both comparisons; a PartToolsMenu bar also gets the second
						// button below.
						if (Operators.CompareString(oCommandBar.InternalName, "PartToolsMenu", false) == 0 | Operators.CompareString(oCommandBar.InternalName, "DrawingMangerToolsMenu", false) == 0)
						{
							m_CheckSpellButton.AddButtonToCommandBar(oCommandBar, 0L);

						}
						if (Operators.CompareString(oCommandBar.InternalName, "PartToolsMenu", false) == 0)
						{
							m_PitchHelixButton.AddButtonToCommandBar(oCommandBar, 0L);
						}
					}
				}
				finally
				{
					// The finally releases the enumerator even when adding a button throws
					// part-way through the loop.
					if (CommandBarEnumerator is IDisposable)
					{
						(CommandBarEnumerator as IDisposable).Dispose();
					}
				}
			}
			catch (Exception)
			{ }
			
		}
	
	    public void UserInterfaceEvents_OnResetRibbonInterface(NameValueMap context)
		{
		} 
	}
}
