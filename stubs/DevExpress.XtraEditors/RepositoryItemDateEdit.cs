// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a date editor's settings (a date is typed as text here).
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
    }
}
