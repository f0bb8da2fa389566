// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a picture editor: a WinForms picture box with its settings' size mode.
namespace DevExpress.XtraEditors
{
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;

    public class PictureEdit : PictureBox
    {
        public PictureEdit()
        {
            Properties.SizeModeChanged += (sender, e) => SizeMode =
                Properties.SizeMode == PictureSizeMode.Stretch ? PictureBoxSizeMode.StretchImage
                : Properties.SizeMode == PictureSizeMode.Clip ? PictureBoxSizeMode.Normal : PictureBoxSizeMode.Zoom;
        }

        public RepositoryItemPictureEdit Properties { get; } = new RepositoryItemPictureEdit();

        public object EditValue
        {
            get => Image;
            set => Image = value as System.Drawing.Image;
        }
    }
}
