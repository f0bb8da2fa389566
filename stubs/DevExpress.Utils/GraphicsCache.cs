// Stand-in for DevExpress WinForms (DevExpress.Utils): the graphics that painters and measurers draw on.
namespace DevExpress.Utils.Drawing
{
    using System;
    using System.Drawing;

    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; private set; }

        public void Dispose() => Graphics = null;

        public void FillRectangle(Brush brush, Rectangle rectangle) => Graphics.FillRectangle(brush, rectangle);

        /// <summary>A brush of the colour (the cache keeps no brushes here: each is new).</summary>
        public Brush GetSolidBrush(Color color) => new SolidBrush(color);
    }
}
