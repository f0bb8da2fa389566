/*
 * A DevExpress simple button whose painter turns off the focus-rectangle flag before each content
 * paint. The button draws without a dotted focus outline but otherwise behaves like SimpleButton.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI;

namespace Autodesk.iLogic.CommonUI.UI
{
	public class CommonButton : SimpleButton
	{
        protected override BaseControlPainter CreatePainter()
        {
            return new CustomButtonPainter();
        }
    }
    
    internal class CustomButtonPainter : BaseButtonPainter
    {
        protected override void DrawContent(ControlGraphicsInfoArgs info)
        {
            (info.ViewInfo as BaseButtonViewInfo).ButtonInfo.DrawFocusRectangle = false;
            base.DrawContent(info);
        }
    }
}
