// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): where a cell of a shown row is drawn.
namespace DevExpress.XtraTreeList.ViewInfo
{
    using System.Drawing;
    using DevExpress.XtraTreeList.Columns;

    public class CellInfo
    {
        public CellInfo(TreeListColumn column, Rectangle bounds)
        {
            Column = column;
            Bounds = bounds;
        }

        public TreeListColumn Column { get; }
        public Rectangle Bounds { get; }
    }
}
