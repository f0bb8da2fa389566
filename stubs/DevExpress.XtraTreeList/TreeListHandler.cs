// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): what handles the user's input of a tree list (the tree list itself here).
namespace DevExpress.XtraTreeList.Handler
{
    public class TreeListHandler
    {
        public TreeListHandler(TreeList treeList)
        {
            TreeList = treeList;
        }

        public TreeList TreeList { get; }
    }
}
