// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the tree list's texts that a localizer gives.
namespace DevExpress.XtraTreeList.Localization
{
    public enum TreeListStringId
    {
        CheckBoxFocus,
        CheckBoxFocusPartial,
        SortAscending,
        SortDescending,
        Description,
        Summary,
        MenuColumnSortAscending,
        MenuColumnSortDescending,
        MenuColumnClearSorting,
        MenuColumnColumnCustomization,
        MenuColumnBestFit,
        MenuColumnBestFitAllColumns,
        ColumnCustomizationText,
    }
}
