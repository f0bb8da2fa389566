/*
 * Wraps a DevExpress scroll bar and turns each Scroll event into a property-changed event that
 * carries the old and new positions as text. Value always reads empty. SetValue hands the string
 * to the control's WinForms accessibility object.
 */
using System.Windows.Forms;
using Autodesk.LorsaLio;
using DevExpress.UIAutomation;
using DevExpress.XtraEditors;

namespace Autodesk.DevExpressUiaSupport;

internal class ScrollBarAccessible : UiaAccessibleObjectBase, IValueProvider
{
	public ScrollBarAccessible(Control ownerControl, UiaAccessibleObjectBase parent)
		: base(ownerControl, parent)
	{
		if (ownerControl is ScrollBarBase scrollBarBase)
		{
			scrollBarBase.Scroll += OnBar_Scroll;
		}
	}

	private void OnBar_Scroll(object sender, ScrollEventArgs e)
	{
		// A scroll from 10 to 20 sends "10" and "20".
		RaiseAutomationPropertyChangedEvent(30045, e.OldValue.ToString(), e.NewValue.ToString());
	}

	public override object GetPattern(int patternId)
	{
		if (patternId == 10002)
		{
			return this;
		}
		return base.GetPattern(patternId);
	}

	protected override string GetControlId()
	{
		return base.Owner?.GetType().Name;
	}

	public void SetValue(string value)
	{
		// The cast throws when the owner is not a ScrollBarBase.
		if (base.Owner != null)
		{
			((ScrollBarBase)base.Owner).AccessibilityObject.Value = value;
		}
	}

	public string Value => string.Empty;

	bool IValueProvider.IsReadOnly => false;
}
