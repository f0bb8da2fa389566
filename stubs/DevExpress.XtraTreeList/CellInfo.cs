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

        public Rectangle Bounds { get; }
    }
}
