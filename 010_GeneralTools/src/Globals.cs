/*
 * Shares one Inventor Application reference through a static field.
 */
using Inventor;
using Microsoft.VisualBasic;

namespace GeneralTools
{
	internal sealed class Globals
	{
		public static Application InventorApplication;
	}

}
