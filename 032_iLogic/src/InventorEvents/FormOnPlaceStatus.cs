/*
 * Three status values, with None at zero as the type's default.
 */
using Inventor;

namespace iLogic.InventorEvents
{
	internal enum FormOnPlaceStatus
	{
		None = 0,
		HasNoForm = 1,
		InstanceAlreadyPlaced = 2
	}
}
