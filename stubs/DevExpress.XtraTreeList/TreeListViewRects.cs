// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the parts of a tree list's client area (the stand-in draws no row indicator).
namespace DevExpress.XtraTreeList.ViewInfo
{
    public class TreeListViewRects
    {
        public int IndicatorWidth => 0;
    }
}
