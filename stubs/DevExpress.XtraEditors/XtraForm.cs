// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a skinnable form, here a WinForms form with the skin's colours.
namespace DevExpress.XtraEditors
{
    using System.Windows.Forms;
    using DevExpress.LookAndFeel;

    public class XtraForm : Form, ISupportLookAndFeel
    {
        public XtraForm()
        {
            SkinColors.Follow(this, LookAndFeel);
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public FormIconOptions IconOptions { get; } = new FormIconOptions();

        protected virtual DevExpress.Skins.XtraForm.FormPainter CreateFormBorderPainter() => new DevExpress.Skins.XtraForm.FormPainter(this, LookAndFeel);

        protected override void OnHandleCreated(System.EventArgs e)
        {
            bool helpButton = CreateFormBorderPainter().AddsHelpButton(this);
            if (helpButton != HelpButton)
            {
                HelpButton = helpButton;
            }
            base.OnHandleCreated(e);
        }
    }
}
