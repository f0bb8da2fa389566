using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI
{
    /// <summary>
    /// Counterparts of MessageBox.Show that use MessageDialog. Each call creates a new dialog,
    /// shows it modally and disposes it.
    /// </summary>
    public static class OurMessageBox
    {
        /// <summary>
        /// Display MessageBox with specified text and caption
        /// </summary>
        public static DialogResult Show(string text, string caption)
        {
            // The defaults apply here: an OK button only, no icon, and Button1 as the default.
            using (MessageDialog messageDialog = new MessageDialog(text, caption))
            {
                // ShowDialog returns its result before the using block disposes the dialog.
                return messageDialog.ShowDialog();
            }
        }
        /// <summary>
        /// Display MessageBox with specified text, caption and buttons
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            using (MessageDialog messageDialog = new MessageDialog(text, caption))
            {
                messageDialog.MessageButtons = buttons;
                return messageDialog.ShowDialog();
            }
        }
        /// <summary>
        /// Display MessageBox with specified text, caption, buttons and icon
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (MessageDialog messageDialog = new MessageDialog(text, caption))
            {
                // The order of these setters does not matter, since the dialog reads them only in
                // OnLoad during ShowDialog.
                messageDialog.MessageIcon = icon;
                messageDialog.MessageButtons = buttons;
                return messageDialog.ShowDialog();
            }
        }
        /// <summary>
        /// Display MessageBox with specified text, caption, buttons, icon and defautl button
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            using (MessageDialog messageDialog = new MessageDialog(text, caption))
            {
                messageDialog.MessageIcon = icon;
                messageDialog.MessageButtons = buttons;
                messageDialog.DefaultButton = defaultButton;
                return messageDialog.ShowDialog();
            }
        }
    }
}
