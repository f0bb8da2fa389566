/*
 * Shows message boxes that share the owner window and caption fixed at construction: OK-only error
 * and warning boxes, and a retry/cancel warning whose DialogResult is returned.
 */
using System.Windows.Forms;

namespace Drawing_Resource_Transfer_Wizard
{
    public class MessageDialogs
    {
        private IWin32Window mOwner;
        private string mCaption;

        /// <summary>
        /// The ref parameters are only read; the class stores their current values.
        /// </summary>
        public MessageDialogs(ref IWin32Window owner, ref string caption)
        {
            mOwner = owner;
            mCaption = caption;
        }

        public void ErrorDlg(ref string text)
        {
            MessageBox.Show(mOwner, text, mCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void WarningDlg(ref string text)
        {
            MessageBox.Show(mOwner, text, mCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public DialogResult RetryCancelDlg(ref string text)
        {
            return MessageBox.Show(mOwner, text, mCaption, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
        }
    }
}
