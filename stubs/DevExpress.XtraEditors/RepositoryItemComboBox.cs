// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a combo box's settings: its items.
namespace DevExpress.XtraEditors.Repository
{
    using DevExpress.XtraEditors.Controls;

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox()
        {
            Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        }

        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
    }
}
