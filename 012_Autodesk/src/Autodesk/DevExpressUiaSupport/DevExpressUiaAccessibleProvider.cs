/*
 * Supplies two lookup tables as lazy iterators: which accessible wrapper class serves each
 * accessibility role, and which role a control type name is given. Each enumeration yields the
 * pairs afresh, in the listed order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.LorsaLio.Uia;

namespace Autodesk.DevExpressUiaSupport;

internal class DevExpressUiaAccessibleProvider : IUiaAccessibleProvider
{
	public IEnumerable<(AccessibleRole, Type)> GetRoleToTypeMap()
	{
		yield return (AccessibleRole.PageTab, typeof(TabPageAccessible));
		yield return (AccessibleRole.PageTabList, typeof(TabControlAccessible));
		yield return (AccessibleRole.Outline, typeof(TreeControlAccessible));
		yield return (AccessibleRole.OutlineItem, typeof(TreeNodeAccessible));
		yield return (AccessibleRole.ToolBar, typeof(ToolBarAccessible));
		yield return (AccessibleRole.ScrollBar, typeof(ScrollBarAccessible));
		yield return (AccessibleRole.CheckButton, typeof(CheckEditAccessible));
		yield return (AccessibleRole.List, typeof(RadioGroupAccessible));
	}

	public IEnumerable<(string, AccessibleRole)> GetTypeToRoleMap()
	{
		// The tab page type name gets PageTab, which the first table pairs with TabPageAccessible.
		yield return ("XtraTabPage", AccessibleRole.PageTab);
	}
}
