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

        /// <summary>Sized by its caption in a layout control.</summary>
        public bool AutoSizeInLayoutControl { get => AutoSize; set => AutoSize = value; }
    }
}
