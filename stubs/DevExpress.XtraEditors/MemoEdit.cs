// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a multi-line text editor.
namespace DevExpress.XtraEditors
{
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraEditors.ViewInfo;

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            MaskBox.Multiline = true;
            MaskBox.ScrollBars = Properties.ScrollBars;
            Properties.Changed += (sender, e) => MaskBox.ScrollBars = Properties.ScrollBars;
        }

        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemMemoEdit();

        protected override BaseEditViewInfo CreateViewInfo() => new MemoEditViewInfo(this);
    }
}
