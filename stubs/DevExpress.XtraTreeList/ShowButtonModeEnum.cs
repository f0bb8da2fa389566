// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): when the cells' editor buttons are shown (here only in the editor).
namespace DevExpress.XtraTreeList
{
    public enum ShowButtonModeEnum
    {
        Default,
        ShowAlways,
        ShowForFocusedRow,
        ShowForFocusedCell,
        ShowOnlyInEditor,
    }
}
