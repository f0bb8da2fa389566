// Stand-in for DevExpress WinForms (DevExpress.XtraBars): when an item's click is raised (here always at once).
namespace DevExpress.XtraBars
{
    public enum BarItemEventFireMode
    {
        Default,
        Immediate,
        Postponed,
    }
}
