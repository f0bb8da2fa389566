// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the tree list's own menu about to be shown: a handler may change its items
// or keep it closed.
namespace DevExpress.XtraTreeList
{
    using System;
    using System.Drawing;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Menu;

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(TreeListMenu menu, TreeListMenuType menuType, TreeListColumn column, Point point)
        {
            Menu = menu;
            MenuType = menuType;
            Column = column;
            Point = point;
        }

        public TreeListMenu Menu { get; }
        public TreeListMenuType MenuType { get; }
        public TreeListColumn Column { get; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
    }
}
