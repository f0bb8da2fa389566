// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a skinnable tab control with its appearances.
namespace DevExpress.XtraTab
{
    using System.Windows.Forms;
    using DevExpress.LookAndFeel;
    using DevExpress.Utils;

    public class XtraTabControl : TabControl, ISupportLookAndFeel
    {
        public XtraTabControl()
        {
            AppearancePage.PageClient.Changed += (sender, e) =>
            {
                foreach (TabPage page in TabPages)
                {
                    page.BackColor = AppearancePage.PageClient.BackColor;
                }
            };
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public PageAppearance AppearancePage { get; } = new PageAppearance();
    }
}
