// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the tree list's own menu (the column headers' menu here).
namespace DevExpress.XtraTreeList.Menu
{
    using DevExpress.Utils.Menu;

    public class TreeListMenu : DXPopupMenu
    {
        public TreeListMenu(TreeList treeList)
        {
            TreeList = treeList;
        }

        public TreeList TreeList { get; }
    }
}
