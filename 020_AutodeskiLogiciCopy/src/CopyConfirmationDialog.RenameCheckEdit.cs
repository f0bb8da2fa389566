using System.Windows.Forms;

namespace Autodesk.iLogic.iCopy
{
	public partial class CopyConfirmationDialog
	{
		/// <summary>
		/// A click on a file's rename box changes it at once: the tree list hands the new value to the
		/// file's row, and the box's CheckedChanged posts it.
		/// </summary>
		void repositoryItemRenameCheckEdit_MouseDown(object sender, MouseEventArgs e)
		{
		}
	}
}
