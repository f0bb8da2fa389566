// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a calculator editor's settings (a number is typed as text here).
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCalcEdit : RepositoryItemButtonEdit
    {
    }
}
