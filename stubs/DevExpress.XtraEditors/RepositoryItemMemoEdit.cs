// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a memo editor's settings.
namespace DevExpress.XtraEditors.Repository
{
    using System.Windows.Forms;

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        private ScrollBars m_scrollBars = ScrollBars.Vertical;

        public ScrollBars ScrollBars
        {
            get => m_scrollBars;
            set { m_scrollBars = value; OnChanged(); }
        }
    }
}
