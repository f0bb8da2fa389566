// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a memo editor's settings.
namespace DevExpress.XtraEditors.Repository
{
    using System.Windows.Forms;

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        private ScrollBars m_scrollBars = ScrollBars.Vertical;

        private bool m_wordWrap = true;

        public bool WordWrap
        {
            get => m_wordWrap;
            set { m_wordWrap = value; OnChanged(); }
        }

        public event DevExpress.XtraEditors.Controls.BeforeShowMenuEventHandler BeforeShowMenu;

        internal void OnBeforeShowMenu(object editor, DevExpress.XtraEditors.Controls.BeforeShowMenuEventArgs e) => BeforeShowMenu?.Invoke(editor, e);

        public ScrollBars ScrollBars
        {
            get => m_scrollBars;
            set { m_scrollBars = value; OnChanged(); }
        }
    }
}
