// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a button editor's settings: its buttons.
namespace DevExpress.XtraEditors.Repository
{
    using DevExpress.XtraEditors.Controls;

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit()
        {
            Buttons.Changed += (sender, e) => OnChanged();
        }

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    }
}
