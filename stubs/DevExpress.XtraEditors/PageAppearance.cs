// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the appearances of a tab control's pages.
namespace DevExpress.XtraTab
{
    using DevExpress.Utils;

    public class PageAppearance
    {
        public AppearanceObject PageClient { get; } = new AppearanceObject();
        public AppearanceObject Header { get; } = new AppearanceObject();
    }
}
