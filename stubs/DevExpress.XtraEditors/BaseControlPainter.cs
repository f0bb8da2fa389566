// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): draws a control's content over what WinForms paints.
namespace DevExpress.XtraEditors.Drawing
{
    public class BaseControlPainter
    {
        public void Draw(ControlGraphicsInfoArgs info) => DrawContent(info);

        protected virtual void DrawContent(ControlGraphicsInfoArgs info)
        {
        }
    }
}
