// Stand-in for DevExpress WinForms (DevExpress.XtraBars): the bars' texts that a localizer gives.
namespace DevExpress.XtraBars.Localization
{
    public enum BarString
    {
        PrintDesignerDesigner,
        SortDescending,
        SortAscending,
        MenuCustomizeCaption,
        Remove,
    }
}
