// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): what a painter draws a control with.
namespace DevExpress.XtraEditors.Drawing
{
    using System.Drawing;

    public class ControlGraphicsInfoArgs
    {
        public ControlGraphicsInfoArgs(object viewInfo, Graphics graphics, Rectangle bounds)
        {
            ViewInfo = viewInfo;
            Graphics = graphics;
            Bounds = bounds;
        }

        public object ViewInfo { get; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
    }
}
