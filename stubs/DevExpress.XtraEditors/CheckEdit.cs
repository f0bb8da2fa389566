// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a check box editor: a WinForms check box whose caption is in its settings.
namespace DevExpress.XtraEditors
{
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Repository;

    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            AutoSize = true;
            Properties.CaptionChanged += (sender, e) => Text = Properties.Caption;
        }

        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();

        /// <summary>Checked goes to unchecked, anything else to checked (set as the check state: mono's check box tells a change of
        /// Checked to CheckedChanged only).</summary>
        public void Toggle() => CheckState = Checked ? CheckState.Unchecked : CheckState.Checked;

        /// <summary>Sized by its caption in a layout control.</summary>
        public bool AutoSizeInLayoutControl { get => AutoSize; set => AutoSize = value; }
    }
}
