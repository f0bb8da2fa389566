/*
 * Plugs WinForms implementations of the list-box and radio-box input prompts into RunDialogHost's
 * delegate slots, and Unregister sets both slots back to null. Register has to run before rules
 * call these prompts.
 */
using System.Collections;
using System.Windows.Forms;

using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.RuntimeDialogs;

namespace iLogic.RuntimeDialogs
{
	internal static class RuntimeDialogRegistration
	{
		public static void Register()
		{
#pragma warning disable CS0612 // Type or member is obsolete
			RunDialogHost.InputListBox = InputListBoxImpl;
			RunDialogHost.InputRadioBox = InputRadioBoxImpl;
#pragma warning restore CS0612 // Type or member is obsolete
		}

		public static void Unregister()
		{
#pragma warning disable CS0612 // Type or member is obsolete
			RunDialogHost.InputListBox = null;
			RunDialogHost.InputRadioBox = null;
#pragma warning restore CS0612 // Type or member is obsolete
		}

		private static object InputListBoxImpl(string prompt, IEnumerable listItems, object defaultValue, string title, string listName, int height, int width)
		{
			using (InputListBoxDialog dialog = new InputListBoxDialog(title, listName, prompt, listItems, defaultValue, width, height))
			{
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					return dialog.ChosenItem;
				}
			}
			// Any result other than OK, such as closing the dialog, yields null, not defaultValue.
			return null;
		}

		private static bool InputRadioBoxImpl(string prompt, string button1Label, string button2Label, bool chooseButton1, string title)
		{
			using (GenericRadioButtonBox dialog = new GenericRadioButtonBox(title, prompt, button1Label, button2Label, chooseButton1))
			{
				// The dialog result is ignored: the method returns whichever radio button is
				// checked when the dialog closes, so cancelling still returns the current choice.
				dialog.ShowDialog();
				return dialog.RadioButton1.Checked;
			}
		}
	}
}
