using System.Windows.Forms;
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// Makes the layout control in which a form or the launcher lays out its elements.
	/// </summary>
	public static class LayoutControlFactory
	{
		public static LayoutControl CreateLayoutControl() =>
			new LayoutControl { Name = "layoutControl", AllowCustomization = false, Padding = new Padding(3) };
	}
}
