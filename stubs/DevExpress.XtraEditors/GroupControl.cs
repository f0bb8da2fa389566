// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a skinnable group box.
namespace DevExpress.XtraEditors
{
    using System.Windows.Forms;
    using DevExpress.LookAndFeel;
    using DevExpress.Utils;

    public class GroupControl : GroupBox, ISupportLookAndFeel
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
    }
}
