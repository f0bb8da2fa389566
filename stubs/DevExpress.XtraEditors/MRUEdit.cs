// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a combo box that lists the values entered most recently.
namespace DevExpress.XtraEditors
{
    using System.Windows.Forms;

    public class MRUEdit : ComboBoxEdit
    {
        /// <summary>Enter puts the text at the top of the recent values.</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter && Text.Length > 0)
            {
                Properties.Items.Remove(Text);
                Properties.Items.Insert(0, Text);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
