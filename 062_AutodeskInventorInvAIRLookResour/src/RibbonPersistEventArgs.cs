/*
 * Carries a ribbon control, tab and panel as event data; the parameterless constructor leaves all
 * three null, and each stays settable.
 */
using System;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
	public class RibbonPersistEventArgs : EventArgs
	{
		public RibbonControl RControl { get; set; }

		public RibbonTab RTab { get; set; }

		public RibbonPanel RPanel { get; set; }

		public RibbonPersistEventArgs()
		{
		}

		public RibbonPersistEventArgs(RibbonControl ctrl, RibbonTab tab, RibbonPanel panel)
		{
			RControl = ctrl;
			RTab = tab;
			RPanel = panel;
		}
	}
}
