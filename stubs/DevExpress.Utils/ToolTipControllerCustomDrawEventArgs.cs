// Stand-in for DevExpress WinForms (DevExpress.Utils): a tooltip to draw: where, on what, and what it shows; Handled skips the default text.
namespace DevExpress.Utils
{
    using System;
    using System.Drawing;
    using DevExpress.Utils.Drawing;

    public class ToolTipControllerCustomDrawEventArgs : EventArgs
    {
        public ToolTipControllerCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, ToolTipControllerShowEventArgs showInfo)
        {
            Cache = cache;
            Bounds = bounds;
            ShowInfo = showInfo;
        }

        public GraphicsCache Cache { get; }
        public Rectangle Bounds { get; }
        public ToolTipControllerShowEventArgs ShowInfo { get; }
        public bool Handled { get; set; }
    }
}
