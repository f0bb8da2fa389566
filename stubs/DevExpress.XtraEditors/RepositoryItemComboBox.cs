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

        private TextEditStyles m_textEditStyle;

        /// <summary>With the text editor disabled, only the items can be chosen.</summary>
        public TextEditStyles TextEditStyle
        {
            get => m_textEditStyle;
            set { m_textEditStyle = value; OnChanged(); }
        }
    }
}
