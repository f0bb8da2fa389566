// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): where a shown row is.
namespace DevExpress.XtraTreeList.ViewInfo
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using DevExpress.XtraTreeList.Columns;

    public class RowInfo
    {
        public RowInfo(Rectangle bounds)
        {
            Bounds = bounds;
        }

        public Rectangle Bounds { get; }

        public RowInfo(Rectangle bounds, List<CellInfo> cells)
            : this(bounds)
        {
            Cells = cells;
        }

        public List<CellInfo> Cells { get; } = new List<CellInfo>();

        public CellInfo this[TreeListColumn column] => Cells.FirstOrDefault(cell => cell.Column == column);
    }
}
