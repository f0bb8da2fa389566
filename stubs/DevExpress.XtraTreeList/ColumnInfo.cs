// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): where a column's header is (in the tree list's coordinates: the header row
// lies just above them).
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
