// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): whether a button editor's text may be typed.
namespace DevExpress.XtraEditors.Controls
{
    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor,
    }
}
