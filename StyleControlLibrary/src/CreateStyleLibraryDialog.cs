/*
 * Builds a small fixed-size dialog in code: a prompt label, a text box for the folder, and OK and
 * Cancel buttons that close it with their result.
 */
using System.Drawing;
using System.Windows.Forms;

namespace StyleControlLibrary
{
    /// <summary>
    /// Asks for the folder of a new style library; the caller reads NewLibraryTextBox after OK.
    /// </summary>
    public class CreateStyleLibraryDialog : Form
    {
        public CreateStyleLibraryDialog()
        {
            Label label = new Label { Text = "Folder of the new style library:", Location = new Point(8, 10), Size = new Size(380, 18) };
            NewLibraryTextBox = new TextBox { Name = "NewLibraryTextBox", Location = new Point(8, 30), Size = new Size(381, 20) };
            // Because the button has a DialogResult, clicking it sets the form's result and closes
            // a modal form, so no click handler is needed.
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(233, 64), Size = new Size(75, 24) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(314, 64), Size = new Size(75, 24) };
            Controls.AddRange(new Control[] { label, NewLibraryTextBox, okButton, cancelButton });
            // Enter presses OK and Escape presses Cancel, even while the text box has focus.
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new Size(397, 96);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            // CenterParent only takes effect when the form is shown modally with ShowDialog.
            StartPosition = FormStartPosition.CenterParent;
            Text = "New Style Library";
        }

        /// <summary>
        /// Set once in the constructor; the caller reads its Text to get the entered folder.
        /// </summary>
        public TextBox NewLibraryTextBox { get; }
    }
}
