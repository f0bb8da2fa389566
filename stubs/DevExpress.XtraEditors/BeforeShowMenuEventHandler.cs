// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the handler of an editor's context menu about to open.
namespace DevExpress.XtraEditors.Controls
{
    public delegate void BeforeShowMenuEventHandler(object sender, BeforeShowMenuEventArgs e);
}
