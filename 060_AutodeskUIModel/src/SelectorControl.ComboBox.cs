// The combo box that a selector's template shows, and its text editor, as the file dialog reaches them (013).
using System.Windows.Controls;
using System.Windows.Media;

namespace Autodesk.UIModel
{
	public partial class SelectorControl
	{
		/// <summary>The first combo box in the applied template, or null.</summary>
		public ComboBox GetComboBox()
		{
			ApplyTemplate();
			return _FindComboBox(this);
		}

		/// <summary>The editable combo box's text box (its template part PART_EditableTextBox), or null.</summary>
		public TextBox GetComboBoxTextEditor()
		{
			ComboBox comboBox = GetComboBox();
			comboBox?.ApplyTemplate();
			return comboBox?.Template?.FindName("PART_EditableTextBox", comboBox) as TextBox;
		}

		/// <summary>Focuses the box and selects its whole text.</summary>
		public void SelectAll()
		{
			TextBox editor = GetComboBoxTextEditor();
			if (editor != null)
			{
				editor.Focus();
				editor.SelectAll();
			}
			else
			{
				GetComboBox()?.Focus();
			}
		}

		/// <summary>Puts the caret at a position of the text (a negative one: its end).</summary>
		public void SetTextCaret(int position)
		{
			TextBox editor = GetComboBoxTextEditor();
			if (editor != null)
			{
				editor.CaretIndex = position < 0 ? editor.Text.Length : position;
			}
		}

		private static ComboBox _FindComboBox(System.Windows.DependencyObject parent)
		{
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
			{
				var child = VisualTreeHelper.GetChild(parent, i);
				ComboBox found = child as ComboBox ?? _FindComboBox(child);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
