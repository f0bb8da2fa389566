using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace Autodesk.iLogic.CommonUI.Utility
{
	/// <summary>
	/// DevExpress controls take their font from their own appearance, not from their parent: this
	/// gives every DevExpress control under a form the form's font.
	/// </summary>
	public static class DevExpressControlFont
	{
		public static void ApplyFont(Control parent, Font font)
		{
			foreach (Control control in parent.Controls)
			{
				if (control is ISupportLookAndFeel)
				{
					control.Font = font;
				}
				ApplyFont(control, font);
			}
		}
	}
}
