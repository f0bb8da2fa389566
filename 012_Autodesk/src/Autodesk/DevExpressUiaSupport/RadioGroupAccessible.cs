/*
 * Presents a RadioGroup's selection as a text value: the selected index as a decimal string, which
 * can also be set the same way. A selection change raises a value property-changed event, but only
 * while the group has focus.
 */
using System;
using System.Windows.Forms;
using Autodesk.LorsaLio;
using DevExpress.UIAutomation;
using DevExpress.XtraEditors;

namespace Autodesk.DevExpressUiaSupport;

internal class RadioGroupAccessible : UiaAccessibleObjectBase, IValueProvider
{
	public RadioGroupAccessible(Control owner, UiaAccessibleObjectBase parent)
		: base(owner, parent)
	{
		if (base.Owner is RadioGroup radioGroup)
		{
			radioGroup.Properties.SelectedIndexChanged += OnSelectedIndexChanged;
		}
	}

	public override object GetPattern(int patternId)
	{
		if (patternId == 10002)
		{
			return this;
		}
		return base.GetPattern(patternId);
	}

	private void OnSelectedIndexChanged(object sender, EventArgs e)
	{
		if (base.Owner.Focused && base.Owner is RadioGroup)
		{
			// The old value is given as empty because the previous index is not kept.
			RaiseAutomationPropertyChangedEvent(30045, string.Empty, Value);
		}
	}

	public void SetValue(string value)
	{
		if (base.Owner is RadioGroup radioGroup)
		{
			// int.Parse throws on text like "abc", while "2" selects the third item.
			int selectedIndex = int.Parse(value);
			radioGroup.SelectedIndex = selectedIndex;
		}
	}

	public string Value
	{
		get
		{
			if (base.Owner is RadioGroup radioGroup)
			{
				return radioGroup.SelectedIndex.ToString();
			}
			return string.Empty;
		}
	}

	public bool IsReadOnly => false;
}
