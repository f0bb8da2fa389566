using System;
using System.Windows.Forms;

namespace iLogic
{
	/// <summary>
	/// A native window (the host's main frame) as the owner of a WinForms dialog.
	/// </summary>
	public sealed class HwndWrapper : IWin32Window
	{
		public HwndWrapper(IntPtr handle)
		{
			Handle = handle;
		}

		public IntPtr Handle { get; }
	}
}
