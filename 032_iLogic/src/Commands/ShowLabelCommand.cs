/*
 * Registers the ShowLabel and HideLabel commands; each adds only its command attribute and icon to
 * ShowHideLabelCommand.
 */
using Inventor;

namespace iLogic.Commands
{
	[Autodesk.InventorAddins.Common.AddinCommand("ShowLabel", IconRes = "geometryOn", CommandType = CommandTypesEnum.kNonShapeEditCmdType)]
	internal class ShowLabelCommand : ShowHideLabelCommand
	{
		public ShowLabelCommand()
		{
		}
	}

	[Autodesk.InventorAddins.Common.AddinCommand("HideLabel", IconRes = "geometryOff", CommandType = CommandTypesEnum.kNonShapeEditCmdType)]
	internal class HideLabelCommand : ShowHideLabelCommand
	{
		public HideLabelCommand()
		{
		}
	}
}
