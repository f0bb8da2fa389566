/*
 * Gives the tree edit dialog a UI Automation id built from its parent window's id, which is read
 * once at construction. It also lets callers drop the dialog's cached accessible object.
 */
using System;
using System.Windows.Forms;

using UIAutomationClient;

using Autodesk.LorsaLio;


namespace iLogic.Uia
{
	/// <summary>
	/// Accessible object for IlogicBrowserTreeEditDialog.
	/// </summary>
	[System.CLSCompliant(false)]
	internal class IlogicBrowserTreeEditDialogAccessible : FormAccessible
	{
		private string _dockPanelAutomationId;

		public IlogicBrowserTreeEditDialogAccessible(
			Form form,
			UiaAccessibleObjectBase parent)
			: base(form, parent)
		{
			if (!(form is IlogicBrowserTreeEditDialog))
			{
				throw new ArgumentException("form is not IlogicBrowserTreeEditDialog type");
			}

			// With no parent window or an unreadable id, the field stays null.
			IntPtr parentHwnd = User32Api.GetParent(form.Handle);
			if (parentHwnd != IntPtr.Zero)
			{
				CUIAutomation automation = new CUIAutomation();
				IUIAutomationElement parentElement = automation.ElementFromHandle(parentHwnd);
				try
				{
					_dockPanelAutomationId = parentElement.CurrentAutomationId;
				}
				catch
				{
				}
			}
		}

		public static void RefreshAccessibleTree(IlogicBrowserTreeEditDialog dialog)
		{
			var accObj = (IlogicBrowserTreeEditDialogAccessible)UiaObjectAccessor.TryGetAccessible(
				dialog.Handle);
			// Nothing happens if no accessible object is registered for the dialog's handle.
			if (accObj != null)
			{
				accObj.RemoveAccessible(null, null);
			}
		}

		protected override string GetAutomationIdCore()
		{
			// A null parent id still yields "|"; otherwise an id such as "Panel" becomes "Panel|".
			return _dockPanelAutomationId + "|";
		}
	}
}
