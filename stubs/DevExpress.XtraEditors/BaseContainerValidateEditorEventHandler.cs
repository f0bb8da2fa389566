// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the handler that checks an edited value.
namespace DevExpress.XtraEditors.Controls
{
    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);
}
