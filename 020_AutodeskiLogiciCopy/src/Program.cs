/*
 * Runs MainForm with visual styles on, passing no Inventor application.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.iLogic.iCopy;

internal static class Program
{
	[STAThread]
	private static void Main()
	{
		Application.EnableVisualStyles();
		Application.Run(new MainForm());
	}
}
