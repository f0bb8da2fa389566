// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): gives a control the colours of its look and feel's skin.
namespace DevExpress.XtraEditors
{
    using System.Windows.Forms;
    using DevExpress.LookAndFeel;

    internal static class SkinColors
    {
        public static void Follow(Control control, UserLookAndFeel lookAndFeel, bool window = false)
        {
            lookAndFeel.StyleChanged += (sender, e) =>
            {
                var skin = lookAndFeel.ActiveSkin;
                if (skin == null)
                {
                    control.ResetBackColor();
                    control.ResetForeColor();
                    return;
                }
                control.BackColor = window ? skin.Window : skin.Control;
                control.ForeColor = window ? skin.WindowText : skin.ControlText;
            };
        }
    }
}
