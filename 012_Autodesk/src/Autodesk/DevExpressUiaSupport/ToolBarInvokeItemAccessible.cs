/*
 * Button accessible that stands for one bar link, stored as its virtual item. Invoke clicks the
 * item through UiaObjectAccessor.InvokeAsync, and clicks on the item raise event 20009. The
 * control id is the item's hint and the bounds come from the link's screen rectangle.
 */
using System;
using System.Windows.Forms;
using Autodesk.LorsaLio;
using DevExpress.XtraBars;
using interop.UIAutomationCore;

namespace Autodesk.DevExpressUiaSupport;

public class ToolBarInvokeItemAccessible : ButtonAccessible
{
	public override object VirtualItem
	{
		get
		{
			return base.VirtualItem;
		}
		set
		{
			// Only the first BarItemLink is kept; later values and non-link values are dropped, so
			// ItemClick is hooked at most once.
			if (VirtualItem == null && value is BarItemLink barItemLink)
			{
				barItemLink.Item.ItemClick += _OnBarButtonItemMouseClickedEvnt;
				base.VirtualItem = barItemLink;
			}
		}
	}

	public ToolBarInvokeItemAccessible(Control owner, UiaAccessibleObjectBase parent)
		: base(owner, parent)
	{
	}

	public override void Invoke()
	{
		UiaObjectAccessor.InvokeAsync(delegate
		{
			if (VirtualItem is BarItemLink barItemLink)
			{
				barItemLink.Item.PerformClick();
			}
		});
	}

	protected override string GetControlId()
	{
		if (VirtualItem is BarItemLink barItemLink)
		{
			return barItemLink.Item.Hint;
		}
		return string.Empty;
	}

	public override UiaRect GetRect()
	{
		if (VirtualItem is BarItemLink barItemLink)
		{
			System.Drawing.Rectangle screenBounds = barItemLink.ScreenBounds;
			return new UiaRect
			{
				top = screenBounds.Y,
				left = screenBounds.X,
				width = screenBounds.Width,
				height = screenBounds.Height
			};
		}
		// Without a link, the base rectangle is used.
		return base.GetRect();
	}

	private void _OnBarButtonItemMouseClickedEvnt(object sender, EventArgs e)
	{
		if (e is ItemClickEventArgs)
		{
			RaiseAutomationEvent(20009);
		}
	}
}
