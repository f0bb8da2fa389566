/*
 * Runs the rename dialog, whose handlers are attached in the constructor. On load the current name
 * is copied into the editable box and selected. When the dialog closes with OK, the new name is
 * trimmed. If nothing is left, a localized warning is shown, the old name is restored and the
 * close is cancelled. The F1 key and the help button both open one fixed topic in the help file.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Autodesk.AutodeskInventor.StyleManager;

namespace StyleLibraryManager
{
    public partial class RenameStyleDialog : Form
    {
        private const string HelpPage = "StyleLibraryManager_RenameStyleDialog_Dialog.htm";

        private void Dialog_Load(object sender, EventArgs e)
        {
            // Seeding the box with the current name and selecting it all lets the first keystroke
            // replace the whole name.
            NewNameTextBox.Text = CurrentNameTextBox.Text;
            NewNameTextBox.Focus();
            NewNameTextBox.SelectAll();
        }

        private void Dialog_Closing(object sender, CancelEventArgs e)
        {
            // Only an OK close is checked, so Cancel or the window's close box leaves without
            // validation.
            if (DialogResult == DialogResult.OK)
            {
                // Trimming first makes a name of only spaces, such as "   ", become empty and be
                // rejected; an accepted name stays trimmed in the box for the caller to read.
                NewNameTextBox.Text = NewNameTextBox.Text.Trim();
                if (string.Compare(NewNameTextBox.Text, string.Empty) == 0)
                {
                    string messageName = "RenameStyleInvalidMessage";
                    string item0 = "";
                    string item1 = "";
                    string item2 = "";
                    string strMessage = SafeLoadString(ref messageName, ref item0, ref item1, ref item2);
                    string captionName = "StyleRenameFailedCaption";
                    item0 = "";
                    item1 = "";
                    item2 = "";
                    string strCaption = SafeLoadString(ref captionName, ref item0, ref item1, ref item2);
                    MessageBox.Show(strMessage, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    NewNameTextBox.Text = CurrentNameTextBox.Text;
                    NewNameTextBox.Focus();
                    NewNameTextBox.SelectAll();
                    // Cancelling the close keeps the dialog open so the user can enter another
                    // name.
                    e.Cancel = true;
                }
            }
        }

        private void MyBase_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpButton_Click(sender, hlpevent);
            // Marking the event handled stops it from being passed on after the topic opens.
            hlpevent.Handled = true;
        }

        private void HelpButton_Click(object sender, EventArgs e)
        {
            string helpFileName = Utilities.HelpFileName;
            string theTopic = HelpPage;
            Utilities.DisplayHelpTopic(ref helpFileName, ref theTopic);
        }

        /// <summary>
        /// Loads a named message from the style resources, passing up to three items that default
        /// to empty strings.
        /// </summary>
        private static string SafeLoadString(ref string strName, [Optional, DefaultParameterValue("")] ref string item0, [Optional, DefaultParameterValue("")] ref string item1, [Optional, DefaultParameterValue("")] ref string item2)
        {
            ResourceManager resourceManager = StyleManager.StyleResources;
            return Utilities.SafeLoadString(ref resourceManager, ref strName, ref item0, ref item1, ref item2);
        }
    }
}
