/*
 * Treats a WinForms TabControl, or for any other owner an XtraTabControl, as a single-selection
 * container. When the selected page changes, it finds the accessible registered for that page's
 * window handle and builds its child accessibles. Only when UIA recording is on does it report the
 * selection and raise event 20012 from the page item.
 */
using System;
using System.Windows.Forms;
using Autodesk.LorsaLio;
using Autodesk.UiaSupport;
using DevExpress.XtraTab;

namespace Autodesk.DevExpressUiaSupport;

public class TabControlAccessible : SelectionAccessible
{
	public TabControlAccessible(Control owner, UiaAccessibleObjectBase parent)
		: base(owner, parent)
	{
		base.CanMutipleSelection = false;
		// Any owner that is not a TabControl is cast to XtraTabControl, so owners of other types
		// throw here.
		if (owner is TabControl tabControl)
		{
			tabControl.SelectedIndexChanged += OnUiaSelectedItemChangeEvent;
		}
		else
		{
			((XtraTabControl)owner).SelectedPageChanged += OnUiaSelectedItemChangeEvent;
		}
	}

	protected override void OnUiaSelectedItemChangeEvent(object sender, EventArgs e)
	{
		nint handle;
		if (base.Owner is TabControl { SelectedTab: var selectedTab })
		{
			handle = selectedTab.Handle;
		}
		else
		{
			handle = ((XtraTabControl)base.Owner).SelectedTabPage.Handle;
		}
		UiaAccessibleObjectBase accessible = UiaObjectAccessor.TryGetAccessible(handle);
		if (accessible != null)
		{
			if (accessible.Owner != null)
			{
				UiaObjectAccessor.CreateChildControlAccessible(accessible.Owner, accessible);
			}
			if (UIASupport.IsUIARecordingEnabled && accessible is SelectionItemAccessible selectionItemAccessible)
			{
				OnSelectionChanged(selectionItemAccessible);
				selectionItemAccessible.RaiseAutomationEvent(20012);
			}
		}
	}
}
