// Stand-in for DevExpress WinForms (DevExpress.Utils): a painter of a border of the given width.
namespace DevExpress.Utils.Drawing
{
    using System.Drawing;

    public class ObjectPainter
    {
        public ObjectPainter(int borderWidth)
        {
            BorderWidth = borderWidth;
        }

        public int BorderWidth { get; }

        /// <summary>The bounds of an element whose client area is the given bounds: the border around it.</summary>
        public virtual Rectangle CalcBoundsByClientRectangle(ObjectInfoArgs e)
        {
            Rectangle bounds = e.Bounds;
            bounds.Inflate(BorderWidth, BorderWidth);
            return bounds;
        }
    }
}
