/*
 * Builds the editor for a document property and binds it to the layout. Reads go through
 * GetPropertyValue, which prefers a value still waiting to be applied. Edits are converted by the
 * spec and passed to PropertyValueChanged. The spec's kind picks a check box, a date picker, or a
 * text box. The editor is disabled when the spec is read-only or the property does not exist.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// A control that edits a document property: text, number, date or true/false.
	/// </summary>
	public class iPropertyControl : UiElement
	{
		public iPropertyControl(iPropertyControlSpec spec)
			: base(spec)
		{ }

		public new iPropertyControlSpec Spec => (iPropertyControlSpec)base.Spec;

		internal override Control CreateControl(UiLayoutControl layout)
		{
			iPropertyControlSpec spec = Spec;
			Func<object> read = () => layout.GetPropertyValue(spec.PropertySetName, spec.PropertyName);
			Action<object> commit = value => layout.PropertyValueChanged(spec.PropertySetName, spec.PropertyName, spec.ValueForProperty(value));
			Control editor;
			Action refresh;
			switch (spec)
			{
				case BooleanPropertyControlSpec _:
					var check = new CheckBox { AutoSize = true };
					check.CheckedChanged += (sender, e) => commit(check.Checked);
					// A null or non-boolean value shows as unchecked.
					refresh = () => check.Checked = read() is bool value && value;
					editor = check;
					break;
				case DatePropertyControlSpec _:
					var date = new DateTimePicker { Format = DateTimePickerFormat.Short, ShowCheckBox = true };
					// Unchecking the picker sends the connector's undefined date, which clears the
					// property.
					date.ValueChanged += (sender, e) => commit(date.Checked ? date.Value.Date : layout.InventorConnector.UndefinedDateValue);
					refresh = () =>
					{
						// Dates at or below the undefined value, or below the picker's MinDate,
						// leave it unchecked, since setting Value below MinDate throws.
						bool defined = read() is DateTime value && value > layout.InventorConnector.UndefinedDateValue && value >= date.MinDate;
						date.Checked = defined;
						if (defined)
							date.Value = (DateTime)read();
					};
					editor = date;
					break;
				default:
					bool numeric = spec is NumericPropertyControlSpec;
					var box = new TextBox();
					// Number properties are shown and parsed in the current culture. With a comma
					// decimal culture, "2,5" commits 2.5, while text that fails to parse is marked
					// and not sent.
					refresh = layout.BindTextBox(box, () => Convert.ToString(read(), CultureInfo.CurrentCulture),
						text => !numeric || double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out _),
						text => commit(numeric ? double.Parse(text, NumberStyles.Float, CultureInfo.CurrentCulture) : text));
					editor = box;
					break;
			}
			editor.Name = spec.PropertyName;
			editor.Enabled = !spec.ReadOnly && layout.InventorConnector.PropertyExists(spec.PropertySetName, spec.PropertyName);
			if (!(editor is CheckBox))
				editor.Width = UiLayoutControl.EditorWidth(spec, editor);
			// The first fill runs with Updating set, so change events raised by it commit nothing.
			layout.Bind(spec, refresh);
			return UiLayoutControl.Labeled(spec, editor);
		}
	}
}
