// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a skinnable user control, here a WinForms user control with the skin's colours.
namespace DevExpress.XtraEditors
{
    using System.Windows.Forms;
    using DevExpress.LookAndFeel;

    public class XtraUserControl : UserControl, ISupportLookAndFeel
    {
        public XtraUserControl()
        {
            SkinColors.Follow(this, LookAndFeel);
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}
