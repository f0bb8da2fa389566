// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): how a picture editor fits its image.
namespace DevExpress.XtraEditors.Controls
{
    public enum PictureSizeMode
    {
        Clip,
        Stretch,
        Zoom,
        Squeeze,
    }
}
