// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): an item of the tree list's own menu that the user clicked.
namespace DevExpress.XtraTreeList
{
    using System;
    using DevExpress.Utils.Menu;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Menu;

    public class TreeListMenuItemClickEventArgs : EventArgs
    {
        public TreeListMenuItemClickEventArgs(TreeListColumn column, TreeListMenuType menuType, DXMenuItem menuItem)
        {
            Column = column;
            MenuType = menuType;
            MenuItem = menuItem;
        }

        public TreeListColumn Column { get; }
        public TreeListMenuType MenuType { get; }
        public DXMenuItem MenuItem { get; }
        public bool Handled { get; set; }
    }
}
