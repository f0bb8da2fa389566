// Stand-in for DevExpress WinForms (DevExpress.XtraBars): when a bar item is shown.
namespace DevExpress.XtraBars
{
    public enum BarItemVisibility
    {
        Always,
        Never,
        OnlyInCustomizing,
        OnlyInRuntime,
    }
}
