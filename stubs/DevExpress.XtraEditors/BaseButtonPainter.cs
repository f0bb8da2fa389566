// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): draws a focused button's focus rectangle unless its view info says not to.
namespace DevExpress.XtraEditors.Drawing
{
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors.ViewInfo;

    public class BaseButtonPainter : BaseControlPainter
    {
        protected override void DrawContent(ControlGraphicsInfoArgs info)
        {
            var viewInfo = (BaseButtonViewInfo)info.ViewInfo;
            if (viewInfo.Focused && viewInfo.ButtonInfo.DrawFocusRectangle)
            {
                Rectangle bounds = info.Bounds;
                bounds.Inflate(-3, -3);
                ControlPaint.DrawFocusRectangle(info.Graphics, bounds);
            }
        }
    }
}
