/*
 * Lets UI Automation clients read and flip the check state of a CheckEdit owner. The constructor
 * hooks CheckStateChanged to the inherited OnUiaToggleEvent handler. For any other owner no event
 * is hooked, Toggle does nothing and the state reads Off.
 */
using System.Windows.Forms;
using Autodesk.LorsaLio;
using DevExpress.UIAutomation;
using DevExpress.XtraEditors;

namespace Autodesk.DevExpressUiaSupport;

internal class CheckEditAccessible : UiaAccessibleObjectBase, IToggleProvider
{
	public CheckEditAccessible(Control owner, UiaAccessibleObjectBase parent)
		: base(owner, parent)
	{
		if (base.Owner is CheckEdit checkEdit)
		{
			checkEdit.CheckStateChanged += OnUiaToggleEvent;
		}
	}

	public override object GetPattern(int patternId)
	{
		if (patternId == 10015)
		{
			return this;
		}
		return base.GetPattern(patternId);
	}

	public void Toggle()
	{
		if (base.Owner is CheckEdit checkEdit)
		{
			checkEdit.Toggle();
		}
	}

	ToggleState IToggleProvider.ToggleState
	{
		get
		{
			if (base.Owner is CheckEdit checkEdit)
			{
				// The cast is by number, so Unchecked 0, Checked 1 and Indeterminate 2 become the
				// toggle values with those same numbers.
				return (ToggleState)checkEdit.CheckState;
			}
			return ToggleState.Off;
		}
	}
}
