// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a hyperlink editor's settings (the link is typed as text here).
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
    }
}
