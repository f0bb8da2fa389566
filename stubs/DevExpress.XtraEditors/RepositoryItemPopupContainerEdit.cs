// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the settings of an editor that drops down a container of other controls;
// when it closes, QueryResultValue gives the editor its new value.
namespace DevExpress.XtraEditors.Repository
{
    using DevExpress.XtraEditors.Controls;

    public class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit
    {
        public PopupContainerControl PopupControl { get; set; }
        public bool PopupSizeable { get; set; } = true;
        public bool ShowPopupCloseButton { get; set; } = true;

        public event QueryResultValueEventHandler QueryResultValue;

        internal object RaiseQueryResultValue(object sender, object value)
        {
            var e = new QueryResultValueEventArgs(value);
            QueryResultValue?.Invoke(sender, e);
            return e.Value;
        }
    }
}
