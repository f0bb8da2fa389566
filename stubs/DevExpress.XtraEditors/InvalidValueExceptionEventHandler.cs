// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): handles a refused value.
namespace DevExpress.XtraEditors.Controls
{
    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);
}
