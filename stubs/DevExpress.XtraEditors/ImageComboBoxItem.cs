// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): an item of an image combo box: the text shown, the value it stands for and its image.
namespace DevExpress.XtraEditors.Controls
{
    public class ImageComboBoxItem : ComboBoxItem
    {
        public ImageComboBoxItem()
        {
        }

        public ImageComboBoxItem(string description, object value, int imageIndex)
            : base(value)
        {
            Description = description;
            ImageIndex = imageIndex;
        }

        public string Description { get; set; } = "";
        public int ImageIndex { get; set; } = -1;

        public override string ToString() => Description;
    }
}
