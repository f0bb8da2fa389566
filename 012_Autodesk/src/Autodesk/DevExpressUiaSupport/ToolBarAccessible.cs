/*
 * For a DockedBarControl owner, walks the WinForms accessibility children and, for each push
 * button, creates a virtual ToolBarInvokeItemAccessible bound to the bar link whose item hint
 * equals the child's description. Other owners get no items.
 */
using System.Windows.Forms;
using LorsaLio.Uia;
using Autodesk.LorsaLio;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Controls;

namespace Autodesk.DevExpressUiaSupport;

public class ToolBarAccessible : ItemContainerAccessible
{
	public ToolBarAccessible(Control owner, UiaAccessibleObjectBase parent)
		: base(owner, parent)
	{
		if (!(owner is DockedBarControl dockedBarControl))
		{
			return;
		}
		AccessibleObject accessibilityObject = dockedBarControl.AccessibilityObject;
		int childCount = accessibilityObject.GetChildCount();
		for (int i = 0; i < childCount; i++)
		{
			AccessibleObject child = accessibilityObject.GetChild(i);
			if (child.Role == AccessibleRole.PushButton)
			{
				UiaAccessibleFactory.CreateVirtualItemAccessible<ToolBarInvokeItemAccessible>(_GetItemByName(dockedBarControl, child.Description), this, AccessibleRole.PushButton);
			}
		}
	}

	private BarItemLink _GetItemByName(DockedBarControl barcontrol, string name)
	{
		// Scans VisibleLinks in order, so the first hint match wins; returns null when none
		// matches.
		foreach (BarItemLink visibleLink in barcontrol.VisibleLinks)
		{
			if (visibleLink.Item.Hint == name)
			{
				return visibleLink;
			}
		}
		return null;
	}
}
