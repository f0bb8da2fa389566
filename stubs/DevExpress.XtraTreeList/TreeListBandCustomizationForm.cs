// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the customization form of a tree list that shows bands (as the other here).
namespace DevExpress.XtraTreeList
{
    public class TreeListBandCustomizationForm : TreeListCustomizationForm
    {
        public TreeListBandCustomizationForm(TreeList treeList)
            : base(treeList, new Handler.TreeListHandler(treeList))
        {
        }
    }
}
