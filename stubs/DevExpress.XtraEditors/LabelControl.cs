// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a skinnable label, here a WinForms label that follows its appearance's text options.
namespace DevExpress.XtraEditors
{
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.LookAndFeel;
    using DevExpress.Utils;

    public class LabelControl : Label, ISupportLookAndFeel
    {
        public LabelControl()
        {
            SkinColors.Follow(this, LookAndFeel);
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        protected override void OnPaint(PaintEventArgs e)
        {
            // Horizontal alignment is always left in this stub; the DevExpress label also follows
            // Appearance.TextOptions.HAlignment.
            TextAlign = !Appearance.Options.UseTextOptions ? ContentAlignment.TopLeft
                : Appearance.TextOptions.VAlignment == VertAlignment.Bottom ? ContentAlignment.BottomLeft
                : Appearance.TextOptions.VAlignment == VertAlignment.Center ? ContentAlignment.MiddleLeft
                : ContentAlignment.TopLeft;
            base.OnPaint(e);
        }
    }
}
