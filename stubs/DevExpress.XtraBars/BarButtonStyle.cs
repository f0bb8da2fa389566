// Stand-in for DevExpress WinForms (DevExpress.XtraBars): how a bar button behaves (a check button stays pressed).
namespace DevExpress.XtraBars
{
    public enum BarButtonStyle
    {
        Default,
        Check,
        DropDown,
        CheckDropDown,
    }
}
