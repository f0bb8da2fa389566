/*
 * Heads-up window that hosts one rvec control, HUDRVEC, and forwards font, arrow, text colour and
 * size requests to it as event-argument objects. A Tab key press is sent to the rvec's root as a
 * HUDTabkeyDown notification and marked handled. When the window holds no rvec or the control
 * accepts Tab itself, the key passes on normally.
 */
using Autodesk.UIModel.Events;
using Autodesk.UIModel.UIMWindow;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;



namespace Autodesk.UIModel.HUD
{
    public partial class HUDWindow : UIMFloatingWindow
    {

        public HUDWindow()
        {
            this.InitializeComponent();
            this.InitializeBase();

            PreviewKeyDown += HUDWindow_PreviewKeyDown;
        }

        public override UIMRvecControl FloatingControl()
        {
            return this.HUDRVEC;
        }

        private void HUDWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown runs before the focused element sees the key, so handling Tab here
            // stops it from reaching the control's own key handling.
            if (!(this.Data is UIMRvec rvec) || this.HUDRVEC == null || this.HUDRVEC.AcceptTabKey())
            {
                return;
            }

            if (e.Key == Key.Tab)
            {
                rvec.root_Fire_NotifyEvent(EUIMNotifyCode.HUDTabkeyDown, null, null);
                e.Handled = true;
            }
        }

        public void EditorSetFontSizeScale(string fontFamily, double fontSize, double fontSizeScale)
        {
            EditorSetFontSizeScaleArgs evt = new EditorSetFontSizeScaleArgs { FontFamily = fontFamily, FontSize = fontSize, FontSizeScale = fontSizeScale };
            this.HUDRVEC.EditorSetFontSizeScale(evt);
        }

        public void EditorSetEnableArrow()
        {
            if (Data == null)
            {
                return;
            }

            // Only rvec data carries EnableArrow; any other data is ignored.
            if (Data is UIMRvec rvec)
            {               
                var evt = new EditorSetEnableArrowArgs() { EnableArrow = rvec.EnableArrow };
                this.HUDRVEC.EditorSetEnableArrow(evt);
            }
        }
        public void EditorSetTextColor(uint rgbaText, uint rgbaSelectionBackground)
        {
            var evt = new EditorSetTextColorArgs() { RGBAText = rgbaText, RGBASelectionBackground = rgbaSelectionBackground };
            this.HUDRVEC.EditorSetTextColor(evt);
        }

        public Size EditorGetSize()
        {
            var evt = new EditorGetBoxSizeEventArgs();
            // An empty Size is returned when the control does not supply one.
            return this.HUDRVEC.EditorGetBoxSize(evt) ? evt.Size : new Size();
        }
    }
}
