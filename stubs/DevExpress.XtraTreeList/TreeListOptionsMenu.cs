// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the tree list's own context menus (none are shown here).
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsMenu
    {
        public bool ShowExpandCollapseItems { get; set; } = true;
    }
}
