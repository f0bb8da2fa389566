// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): how a button is to be drawn.
namespace DevExpress.XtraEditors.Drawing
{
    public class EditorButtonObjectInfoArgs
    {
        public bool DrawFocusRectangle { get; set; } = true;
    }
}
