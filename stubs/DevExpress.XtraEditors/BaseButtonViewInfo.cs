// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the computed look of a button.
namespace DevExpress.XtraEditors.ViewInfo
{
    using DevExpress.XtraEditors.Drawing;

    public class BaseButtonViewInfo
    {
        public EditorButtonObjectInfoArgs ButtonInfo { get; } = new EditorButtonObjectInfoArgs();
        public bool Focused { get; set; }
    }
}
