// Stand-in for DevExpress WinForms (DevExpress.XtraBars): the appearances of dock panels.
namespace DevExpress.XtraBars.Docking
{
    using DevExpress.Utils;

    public class DockingAppearances
    {
        public AppearanceObject PanelCaption { get; } = new AppearanceObject();
        public AppearanceObject PanelCaptionActive { get; } = new AppearanceObject();
    }
}
