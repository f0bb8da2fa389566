// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): an image combo box's settings: its items and their images.
namespace DevExpress.XtraEditors.Repository
{
    using DevExpress.XtraEditors.Controls;

    public class RepositoryItemImageComboBox : RepositoryItemButtonEdit
    {
        public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        public object SmallImages { get; set; }
    }
}
