// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): when a cell's editor opens.
namespace DevExpress.XtraTreeList
{
    public enum TreeListEditorShowMode
    {
        Default,
        MouseDown,
        MouseUp,
        Click,
    }
}
