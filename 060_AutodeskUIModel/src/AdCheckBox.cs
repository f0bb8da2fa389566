/*
 * Check box with its own toggle order: checked becomes unchecked, or indeterminate when
 * three-state, and anything else becomes checked.
 */
namespace Autodesk.UIModel
{
	public class AdCheckBox:
		System.Windows.Controls.CheckBox
	{
		protected override void OnToggle()
		{
			bool? isChecked = base.IsChecked;
			System.Nullable<bool> value;
			if (isChecked == true) {
				if (!base.IsThreeState) {
					value = false;
				} else {
					bool? indeterminate = null;
					value = indeterminate;
				}
			} else {
				// Unchecked and indeterminate (null) both land here, so an indeterminate box goes
				// to checked.
				value = true;
			}
			base.SetCurrentValue(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, value);
		}
	}
}
