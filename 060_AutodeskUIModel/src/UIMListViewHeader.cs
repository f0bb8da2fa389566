using System.Collections.Generic;
using System.Windows;

namespace Autodesk.UIModel
{
    /// <summary>
    /// <see cref="UIMItem"/> that represents Header in List View.
    /// </summary>
    public class UIMListViewHeader : UIMComplexItem
    {

		/// <summary>
		/// Commands from a header go to the owning list view when it is a command target; a parent
		/// of another type yields null rather than the base target.
		/// </summary>
		protected override UIMCmdTarget _GetCmdTargetOverride()
		{
			if (Parent != null)
			{
				return (Parent as UIMCmdTarget);
			}

			return base._GetCmdTargetOverride();
		}
    }
}
