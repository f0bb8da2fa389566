// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): whether a picture editor's menu offers a camera (none here).
namespace DevExpress.XtraEditors.Controls
{
    public enum CameraMenuItemVisibility
    {
        Auto,
        Always,
        Never,
    }
}
