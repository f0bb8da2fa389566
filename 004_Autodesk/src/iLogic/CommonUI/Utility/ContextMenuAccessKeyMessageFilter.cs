using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;

namespace Autodesk.iLogic.CommonUI.Utility
{
	/// <summary>
	/// While a context menu is open, a typed character clicks the menu item whose access key it is.
	/// </summary>
	internal class ContextMenuAccessKeyMessageFilter : IMessageFilter
	{
		private const int WM_CHAR = 0x0102;

		private readonly CommonContextMenuStrip m_menu;

		public ContextMenuAccessKeyMessageFilter(CommonContextMenuStrip menu)
		{
			m_menu = menu;
		}

		public bool PreFilterMessage(ref Message m)
		{
			return m.Msg == WM_CHAR && m_menu.TryProcessAccessKey((char)m.WParam.ToInt32());
		}
	}
}
