// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a skinnable panel; its appearance's border colour frames it.
namespace DevExpress.XtraEditors
{
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.LookAndFeel;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Controls;

    public class PanelControl : Panel, ISupportLookAndFeel
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public new BorderStyles BorderStyle { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (BorderStyle != BorderStyles.NoBorder)
            {
                // A plain one-pixel frame here; DevExpress draws the panel's border from its skin
                // and border style.
                using var pen = new Pen(Appearance.BorderColor.IsEmpty ? SystemColors.ControlDark : Appearance.BorderColor);
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
