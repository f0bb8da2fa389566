// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the handler of an editor's value change.
namespace DevExpress.XtraEditors.Controls
{
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);
}
