using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using Inventor;

namespace Autodesk.iLogic.CommonUI.InventorUtils;

/// <summary>
/// Provides helper methods to help working with Inventor dockable windows.
/// </summary>
[CLSCompliant(false)]
public class DockableWindowUtils
{
	/// <summary>
	/// Workaround to determine if the dockable window has been closed
	/// from the UI (Inventor API does not have this info).
	/// </summary>
	[SupportedOSPlatform("windows")]
	public static bool UserClosed(DockableWindow window)
	{
		try
		{
			// Late binding reads UserClosed, which the typed interop interface doesn't expose; any
			// failure yields false.
			dynamic dynamicWindow = window;
			return dynamicWindow.UserClosed;
		}
		catch (Exception)
		{
			// Just in case the window was destroyed
			return false;
		}
	}
}
