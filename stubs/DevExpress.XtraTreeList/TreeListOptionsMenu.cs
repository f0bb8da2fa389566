// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the tree list's own context menus (the column headers' only).
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsMenu
    {
        public bool ShowExpandCollapseItems { get; set; } = true;
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableNodeMenu { get; set; } = true;
    }
}
