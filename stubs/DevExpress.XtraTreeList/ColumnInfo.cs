// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): where a column's header is (the stand-in draws no header: its height is 0).
namespace DevExpress.XtraTreeList.ViewInfo
{
    using System.Drawing;

    public class ColumnInfo
    {
        public ColumnInfo(Rectangle bounds)
        {
            Bounds = bounds;
        }

        public Rectangle Bounds { get; }
    }
}
