// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): handles a popup's result.
namespace DevExpress.XtraEditors.Controls
{
    public delegate void QueryResultValueEventHandler(object sender, QueryResultValueEventArgs e);
}
