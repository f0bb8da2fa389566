using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI
{
	public partial class CommonFindControl
	{
		/// <summary>
		/// With every button hidden, the find editor takes the whole panel, which is as high as the editor.
		/// </summary>
		private void CustomizeLayoutControl()
		{
			Padding = new Padding(0);
			Height = FindEdit.MinimumSize.Height;
		}
	}
}
