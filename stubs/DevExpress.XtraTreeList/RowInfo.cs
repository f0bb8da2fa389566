// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): where a shown row is.
namespace DevExpress.XtraTreeList.ViewInfo
{
    using System.Drawing;

    public class RowInfo
    {
        public RowInfo(Rectangle bounds)
        {
            Bounds = bounds;
        }

        public Rectangle Bounds { get; }
    }
}
