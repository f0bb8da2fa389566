// Stand-in for DevExpress WPF editors: the handler of an editor's value change.
namespace DevExpress.Xpf.Editors
{
    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);
}
