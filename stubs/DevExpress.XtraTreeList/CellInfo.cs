// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): where a shown cell is.
namespace DevExpress.XtraTreeList.ViewInfo
{
    using System.Drawing;

    public class CellInfo
    {
        public CellInfo(Rectangle bounds)
        {
            Bounds = bounds;
        }

        public CellInfo(DevExpress.XtraTreeList.Columns.TreeListColumn column, Rectangle bounds)
            : this(bounds)
        {
            Column = column;
        }

        public Rectangle Bounds { get; }

        public DevExpress.XtraTreeList.Columns.TreeListColumn Column { get; }
    }
}
