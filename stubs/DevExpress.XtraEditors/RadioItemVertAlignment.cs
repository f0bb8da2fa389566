// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): where a radio group's items sit vertically.
namespace DevExpress.XtraEditors
{
    public enum RadioItemVertAlignment
    {
        Center,
        Top,
    }
}
