/*
 * Shows modal error boxes with an OK button and an error icon; the caller waits until the box is
 * closed.
 */
using System.Windows.Forms;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>The framework's modal message dialogs.</summary>
    public static class FwModalDialogs
    {
        public static void ErrorMessage(string title, string message)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
