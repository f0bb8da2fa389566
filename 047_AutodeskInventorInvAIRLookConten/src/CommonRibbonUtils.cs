using Autodesk.Internal.Windows;
using Autodesk.Inventor.InvAIRLookResources;

namespace Autodesk.Inventor.InvAIRLookContent;

// Utilities shared by all Ribbon prductivity functions.
// Includes utilities for content panel and ribbon, such as orientation, position and etc.
public static class CommonRibbonUtils
{
	// Runs the ribbon orientation.
	public static void SetRibbonOrientation(int position, int dockState, InvFlowRibbonControl? invFlowRibbonControl)
	{
		// The int arguments are cast unchecked, so an out-of-range value reaches the static dock
		// settings as an undefined enum member.
		InvFlowRibbonControl.SetRibbonDockPosition((RibbonDockPosition)position);
		InvFlowRibbonControl.SetRibbonDockState((RibbonDockState)dockState);

		if (invFlowRibbonControl != null)
		{
			// The Dock is set before the reset so the reset works from the new position.
			UpdateRibbonOrientation(invFlowRibbonControl);

			// reset the latest position and states to ribbon instance
			invFlowRibbonControl.ResetRibbonOrientation();
		}
	}

	public static void UpdateRibbonOrientation(InvFlowRibbonControl invFlowRibbonControl)
	{
		// Auto_Detect and positions other than Left or Right leave the current Dock untouched.
		if (InvFlowRibbonControl.GetRibbonDockPosition() != RibbonDockPosition.Auto_Detect)
		{
			if (InvFlowRibbonControl.GetRibbonDockPosition() == RibbonDockPosition.Left)
			{
				invFlowRibbonControl.Dock = RibbonDock.Left;
			}
			else if (InvFlowRibbonControl.GetRibbonDockPosition() == RibbonDockPosition.Right)
			{
				invFlowRibbonControl.Dock = RibbonDock.Right;
			}
		}
	}
}
