// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the computed layout of a tree list.
namespace DevExpress.XtraTreeList.ViewInfo
{
    public class TreeListViewInfo
    {
        public RowsInfo RowsInfo { get; } = new RowsInfo();
        public ColumnsInfo ColumnsInfo { get; } = new ColumnsInfo();
        public TreeListViewRects ViewRects { get; } = new TreeListViewRects();

        /// <summary>The stand-in draws no column header.</summary>
        public int ColumnPanelHeight => 0;

        /// <summary>The layout is worked out when it is asked for: there is nothing to recalculate.</summary>
        public void CalcViewInfo()
        {
        }
    }
}
