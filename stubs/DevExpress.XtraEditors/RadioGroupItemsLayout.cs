// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): how a radio group lays out its items.
namespace DevExpress.XtraEditors
{
    public enum RadioGroupItemsLayout
    {
        Default,
        Column,
        Flow,
    }
}
