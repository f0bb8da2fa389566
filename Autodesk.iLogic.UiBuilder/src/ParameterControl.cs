/*
 * Builds the Windows Forms editor for a parameter element on a form and wires it both ways to the
 * layout. Each Create method returns its control and, through an out parameter, a refresh action
 * that reloads the control from the layout's current value. CreateControl hands that action to
 * layout.Bind, so the layout can call it later. User edits go back as text through
 * layout.ParameterValueChanged. Lists and radio groups read their choices from the connector's
 * multi-value list on every refresh, so they follow changes in the document.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// A control that edits a parameter: a text box, a list of its values (combo box, list box, radio
	/// buttons), a check box or true/false list, or a track bar, as its specification says.
	/// </summary>
	public class ParameterControl : UiElement
	{
		public ParameterControl(ParameterControlSpec spec)
			: base(spec)
		{ }

		public new ParameterControlSpec Spec => (ParameterControlSpec)base.Spec;

		internal override Control CreateControl(UiLayoutControl layout)
		{
			ParameterControlSpec spec = Spec;
			string name = spec.ParameterName;
			Control editor;
			Action refresh;
			Action<string> commit = value => layout.ParameterValueChanged(name, value);
			switch (spec.EditControlType)
			{
				// Combo boxes, true/false lists and list boxes share one builder, which picks the
				// control from EditControlType.
				case ControlType.ComboBox:
				case ControlType.TrueOrFalse:
				case ControlType.ListBox:
					editor = CreateList(layout, out refresh);
					break;
				case ControlType.RadioGroup:
					editor = CreateRadioGroup(layout, out refresh);
					break;
				case ControlType.CheckBox:
					var check = new CheckBox { Text = string.Empty, AutoSize = true };
					// Writes the literal text True or False, which IsTrue parses back.
					check.CheckedChanged += (sender, e) => commit(check.Checked ? "True" : "False");
					refresh = () => check.Checked = IsTrue(layout.GetParameterValue(name).Value);
					editor = check;
					break;
				case ControlType.TrackBar:
					editor = CreateTrackBar(layout, out refresh);
					break;
				// Any other control type, including plain numeric and text parameters, gets a text
				// box.
				default:
					editor = CreateTextBox(layout, out refresh);
					break;
			}
			editor.Name = name;
			// A control whose parameter is gone stays off.
			editor.Enabled = !spec.ReadOnly && layout.InventorConnector.ParameterExists(name);
			// A check box keeps its automatic size; every other editor takes the width that the
			// specification gives.
			if (!(editor is CheckBox))
				editor.Width = UiLayoutControl.EditorWidth(spec, editor);
			// Hands the refresh action to the layout under this spec, so the layout can reload the
			// editor later.
			layout.Bind(spec, refresh);
			// Returns the editor wrapped with its label, not the bare editor.
			return UiLayoutControl.Labeled(spec, editor);
		}

		/// <summary>
		/// Parsing ignores case and surrounding spaces, so " true " counts as true. Null, empty or
		/// unparsable text counts as false, and so does "1".
		/// </summary>
		private static bool IsTrue(string value) =>
			bool.TryParse(value?.Trim(), out bool result) && result;

		private TextBox CreateTextBox(UiLayoutControl layout, out Action refresh)
		{
			string name = Spec.ParameterName;
			var box = new TextBox();
			// Only a text parameter that asks for more than one line gets a multiline box. Its
			// height is the line count times the font height plus 8: 3 lines at a 13-pixel font
			// give 47.
			if (Spec is TextParameterControlSpec text && text.MinimumLinesToShow > 1)
			{
				box.Multiline = true;
				box.ScrollBars = ScrollBars.Vertical;
				box.Height = box.Font.Height * text.MinimumLinesToShow + 8;
			}
			// Passes BindTextBox a getter, a validator that asks the connector and a committer,
			// and takes back its refresh action.
			refresh = layout.BindTextBox(box, () => layout.GetParameterValue(name).Value,
				text => layout.InventorConnector.ParameterExpressionIsValid(name, text), text => layout.ParameterValueChanged(name, text));
			return box;
		}

		// The parameter's values in a combo box or list box; true and false for a true/false list.
		private Control CreateList(UiLayoutControl layout, out Action refresh)
		{
			string name = Spec.ParameterName;
			ListControl list;
			ComboBox combo = null;
			if (Spec.EditControlType == ControlType.ListBox)
			{
				var listBox = new ListBox { IntegralHeight = false };
				// Shows at least two rows, even when the spec asks for fewer or is not
				// multi-value. IntegralHeight is off, so the height is exactly ItemHeight times
				// the row count plus 6.
				int rows = Math.Max((Spec as MultiValueParameterControlSpec)?.MinimumItemsToShow ?? 2, 2);
				listBox.Height = listBox.ItemHeight * rows + 6;
				list = listBox;
			}
			else
			{
				// Only a multi-value spec that allows custom values gets an editable combo;
				// otherwise the user can only pick from the list.
				bool custom = (Spec as MultiValueParameterControlSpec)?.AllowCustomValues == true;
				combo = new ComboBox { DropDownStyle = custom ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList };
				list = combo;
			}
			// The handlers read from this collection, so the same code serves both the combo box
			// and the list box.
			System.Collections.IList items = combo != null ? combo.Items : ((ListBox)list).Items;
			EventHandler selected = (sender, e) =>
			{
				// The index is -1 when nothing is chosen, as after a refresh that finds no match,
				// and then nothing is sent.
				if (list.SelectedIndex >= 0)
					layout.ParameterValueChanged(name, items[list.SelectedIndex].ToString());
			};
			if (combo != null)
				combo.SelectedIndexChanged += selected;
			else
				((ListBox)list).SelectedIndexChanged += selected;
			// Typed text that is not in the list is committed once the editable combo has been
			// validated.
			if (combo != null && combo.DropDownStyle == ComboBoxStyle.DropDown)
				combo.Validated += (sender, e) => { if (combo.SelectedIndex < 0 && combo.Text.Length > 0) layout.ParameterValueChanged(name, combo.Text); };
			refresh = () =>
			{
				ValueWithOverride<string> value = layout.GetParameterValue(name);
				List<object> values = Values(layout, name);
				items.Clear();
				foreach (object item in values)
					items.Add(item);
				// A true/false list matches the normalized True or False. Any other list first
				// looks for the value's exact text, and only when that fails calls the connector's
				// FindValueInList, passing whether the value is overridden.
				object selected = Spec.EditControlType == ControlType.TrueOrFalse
					? values.FirstOrDefault(v => (string)v == (IsTrue(value.Value) ? "True" : "False"))
					: values.FirstOrDefault(v => v.ToString() == value.Value)
						?? layout.InventorConnector.FindValueInList(name, values, value.IsOverridden);
				// The index lines up with the items because they were filled from values in the
				// same order.
				list.SelectedIndex = selected == null ? -1 : values.IndexOf(selected);
				// An editable combo shows a value that is not in the list as its text.
				if (selected == null && combo != null && combo.DropDownStyle == ComboBoxStyle.DropDown)
					combo.Text = value.Value;
			};
			return list;
		}

		/// <summary>
		/// Builds a new list on every call; a true/false list gets the fixed pair.
		/// </summary>
		private List<object> Values(UiLayoutControl layout, string name) =>
			Spec.EditControlType == ControlType.TrueOrFalse
				? new List<object> { "True", "False" }
				: layout.InventorConnector.GetMultiValueList(name).Cast<object>().ToList();

		private Control CreateRadioGroup(UiLayoutControl layout, out Action refresh)
		{
			string name = Spec.ParameterName;
			// Uses at least one column.
			int columns = Math.Max((Spec as MultiValueParameterControlSpec)?.RadioGroupColumnCount ?? 1, 1);
			var panel = new TableLayoutPanel { ColumnCount = columns, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
			refresh = () =>
			{
				ValueWithOverride<string> value = layout.GetParameterValue(name);
				List<object> values = Values(layout, name);
				object selected = values.FirstOrDefault(v => v.ToString() == value.Value)
					?? layout.InventorConnector.FindValueInList(name, values, value.IsOverridden);
				// The radio buttons are rebuilt on every refresh, so the choices follow the
				// current list.
				panel.Controls.Clear();
				foreach (object item in values)
				{
					var radio = new RadioButton { Text = item.ToString(), AutoSize = true, Checked = Equals(item, selected) };
					// Only the button that turns on commits; the one that turns off raises the
					// same event and is ignored.
					radio.CheckedChanged += (sender, e) => { if (radio.Checked) layout.ParameterValueChanged(name, radio.Text); };
					panel.Controls.Add(radio);
				}
			};
			return panel;
		}

		// Steps from the minimum to the maximum of the specification's track bar properties.
		private Control CreateTrackBar(UiLayoutControl layout, out Action refresh)
		{
			string name = Spec.ParameterName;
			TrackBarProperties properties = (Spec as NumericParameterControlSpec)?.TrackBarProperties ?? new TrackBarProperties();
			// A step of zero or less falls back to 1, which avoids dividing by zero.
			double step = properties.StepSize > 0 ? properties.StepSize : 1;
			// Positions count steps up from Minimum: Minimum 10, Maximum 20 and step 2.5 give
			// positions 0 to 4. There is at least one position, so the bar can move.
			var bar = new TrackBar { Minimum = 0, Maximum = Math.Max((int)Math.Round((properties.Maximum - properties.Minimum) / step), 1), TickStyle = TickStyle.BottomRight };
			bar.ValueChanged += (sender, e) =>
				layout.ParameterValueChanged(name, (properties.Minimum + bar.Value * step).ToString(CultureInfo.InvariantCulture));
			refresh = () =>
			{
				double value = layout.InventorConnector.GetParameterDoubleValue(name).Value;
				// When the layout's text value parses as an invariant-culture number, it replaces
				// the connector's numeric value.
				if (double.TryParse(layout.GetParameterValue(name).Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double pending))
					value = pending;
				// Clamps the position to the bar's range: in the example, the value 30 gives
				// position 8, which is cut to 4, and the value 5 gives -2, which becomes 0.
				bar.Value = Math.Min(Math.Max((int)Math.Round((value - properties.Minimum) / step), bar.Minimum), bar.Maximum);
			};
			return bar;
		}
	}
}
