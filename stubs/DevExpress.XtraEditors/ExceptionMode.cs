// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): what an editor does with a refused value.
namespace DevExpress.XtraEditors.Controls
{
    public enum ExceptionMode
    {
        DisplayError,
        ThrowException,
        NoAction,
        Ignore,
    }
}
