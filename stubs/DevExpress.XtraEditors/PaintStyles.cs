// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): how a button is painted.
namespace DevExpress.XtraEditors.Controls
{
    public enum PaintStyles
    {
        Default,
        Light,
    }
}
