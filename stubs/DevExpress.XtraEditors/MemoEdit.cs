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
            Properties.Changed += (sender, e) =>
            {
                MaskBox.ScrollBars = Properties.ScrollBars;
                MaskBox.WordWrap = Properties.WordWrap;
            };
            // The editor's context menu: handlers of BeforeShowMenu may change it before it opens.
            MaskBox.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
            MaskBox.ContextMenuStrip.Opening += (sender, e) =>
            {
                Properties.OnBeforeShowMenu(this, new DevExpress.XtraEditors.Controls.BeforeShowMenuEventArgs((System.Windows.Forms.ContextMenuStrip)sender));
                // The menu starts empty here, so none opens unless BeforeShowMenu adds items; the
                // DevExpress memo editor shows its own Cut, Copy and Paste menu.
                e.Cancel = ((System.Windows.Forms.ContextMenuStrip)sender).Items.Count == 0;
            };
        }

        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemMemoEdit();

        protected override BaseEditViewInfo CreateViewInfo() => new MemoEditViewInfo(this);
    }
}
