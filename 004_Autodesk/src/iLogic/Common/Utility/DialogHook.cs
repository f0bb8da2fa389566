/*
 * Sends Tab key messages for one dialog window through IsDialogMessage from a WH_GETMESSAGE hook,
 * so Tab and Shift+Tab move focus between its controls. The constructor creates the hook and
 * subscribes the handler. Install and Uninstall start and stop the hook and set Enabled, which the
 * handler checks first. Dispose releases the hook.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Interop;
using Autodesk.iLogic.Common.WinAPI;

namespace Autodesk.iLogic.Common.Utility
{
	/// <summary>
    /// Installs a message hook on a dialog so that Tab key
    /// messages are passed to the dialog's message handling,
    /// which makes Tab/Shift+Tab navigation work.
    /// </summary>
    public class DialogHook : IDisposable
	{
		public DialogHook(IntPtr handle)
		{
			this.handle = handle;

			localWinHook = new LocalWindowsHook(HookType.WH_GETMESSAGE);
			localWinHook.HookInvoked += (localWinHook_HookInvoked);
		}

		public void Install()
		{
			localWinHook.Install();
			Enabled = true;
		}

		public void Uninstall()
		{
			localWinHook.Uninstall();
			Enabled = false;
		}

		public bool Enabled { get; set; }

		private IntPtr handle;
		private LocalWindowsHook localWinHook;

		private void localWinHook_HookInvoked(object sender, HookEventArgs e)
		{
			if (!Enabled)
				return;

			// A negative hook code must be passed on unprocessed. A wParam of 1 (PM_REMOVE) means
			// the message is being taken off the queue, so each keystroke is handled once and not
			// again on every peek.
			if (e.HookCode >= 0 && new IntPtr(1) == e.wParam)
			{
				MSG msgData = (MSG)Marshal.PtrToStructure(e.lParam, typeof(MSG));
                if (msgData.message >= 0x0100 && msgData.message <= 0x0109) // WM_KEYFIRST and WM_KEYLAST
				{
					if ((int)msgData.wParam == 9 /*VK_TAB*/)
					{
						if (NativeMethods.IsDialogMessage(handle, ref msgData))
						{
							// The dialog already acted on the Tab, so the message is turned into
							// WM_NULL in place. Without this, the target control would get the Tab
							// as well.
							msgData.message = 0;
							msgData.lParam = IntPtr.Zero;
							msgData.wParam = IntPtr.Zero;
							Marshal.StructureToPtr(msgData, e.lParam, true);
						}
					}
				}
			}
		}

		private bool disposed = false;

		public void Dispose()
		{
			if (!disposed)
			{
				Dispose(true);
				GC.SuppressFinalize(this);
				disposed = true;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				localWinHook.Dispose();
		}
	}
}
