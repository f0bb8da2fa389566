// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the computed layout of a tree list.
namespace DevExpress.XtraTreeList.ViewInfo
{
    public class TreeListViewInfo
    {
        public RowsInfo RowsInfo { get; } = new RowsInfo();
    }
}
