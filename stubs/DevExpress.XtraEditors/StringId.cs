// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the editors' texts that a localizer gives.
namespace DevExpress.XtraEditors.Controls
{
    public enum StringId
    {
        TextEditMenuCopy,
        TextEditMenuCut,
        TextEditMenuDelete,
        TextEditMenuPaste,
        TextEditMenuSelectAll,
        TextEditMenuUndo,
        DateEditClear,
        DateEditToday,
    }
}
