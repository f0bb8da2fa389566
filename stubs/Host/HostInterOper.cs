// Stand-in for the CAD host program: its native side of the UI modules' interop (unit conversion at the stand-in screen's 96 DPI).
namespace Host
{
    using System;
    using System.Windows;
    using Autodesk.Inventor.IPC;

    public class HostInterOper : IInterOperUtility
    {
        /// <summary>Pixels per inch of the stand-in's screen; WPF units are 1/96 inch.</summary>
        public const double Dpi = 96.0;

        public void WPFSizeToGDISize(Size size, out uint width, out uint height)
        {
            width = (uint)Math.Round(size.Width * Dpi / 96.0);
            height = (uint)Math.Round(size.Height * Dpi / 96.0);
        }

        public void WPFPointToGDIPoint(Point point, out int x, out int y)
        {
            x = (int)Math.Round(point.X * Dpi / 96.0);
            y = (int)Math.Round(point.Y * Dpi / 96.0);
        }

        public Size GDISizeToWPFSize(uint width, uint height)
        {
            return new Size(width * 96.0 / Dpi, height * 96.0 / Dpi);
        }

        public Point GDIPointToWPFPoint(int x, int y)
        {
            return new Point(x * 96.0 / Dpi, y * 96.0 / Dpi);
        }
    }
}
