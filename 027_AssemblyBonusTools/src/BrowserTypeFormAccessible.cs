/*
 * Reports an accessibility automation id equal to the owner control's Name, and the control type
 * mapped from the Window role.
 */
using System.Windows.Forms;
using Autodesk.LorsaLio;

namespace AssemblyBonusTools;

internal class BrowserTypeFormAccessible : UiaAccessibleObjectBase
{
	public BrowserTypeFormAccessible(Control ownerControl)
		: base(ownerControl)
	{
	}

	protected override string GetAutomationIdCore()
	{
		return base.Owner.Name;
	}

	protected override int GetControlTypeCore()
	{
		return AccessibleRoleControlTypeMap.GetControlType(AccessibleRole.Window);
	}
}
