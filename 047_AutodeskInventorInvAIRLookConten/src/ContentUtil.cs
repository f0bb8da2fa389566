using System;
using System.Diagnostics;
using System.Threading;

namespace Autodesk.Inventor.InvAIRLookContent;

// Utilities for content.
public static class ContentUtil
{
	// Set current language.
	public static void SetCurrentLanguage(int culture)
	{
		try
		{
			// CultureInfo throws for an unknown culture ID; the thread's UI culture then stays
			// unchanged.
			Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(culture);
		}
		catch (Exception ex)
		{
			Trace.WriteLine(">> Failed to create culture: " + ex.Message);
		}
	}

	// Execute InfoCenter command in Inventor.
	public static void ExecuteInfoCenterCommand(string commandInternalName)
	{
		// This throws NullReferenceException while RibbonTerm is unset, unlike
		// InventorExecuteCommand.
		RibbonTerm.ExecuteCommand(commandInternalName);
	}

	public static IRibbonMessages? RibbonMessageHandler => CommonPage.RibbonMessageHandler;

	internal static ToolbarCommTerm? ToolbarTerm { get; set; }

	internal static DocTabCommTerm? DocTabTerm { get; set; }

	internal static RibbonCommTerm? RibbonTerm { get; set; }

	// Inventor command is passed into content and executed by calling this method.
	public static void InventorExecuteCommand(string cmdInternalName)
	{
		// A command sent before RibbonTerm is assigned is dropped without notice.
		if (RibbonTerm != null)
			RibbonTerm.ExecuteCommand(cmdInternalName);

	}
}
