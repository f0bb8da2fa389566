// Stand-in for DevExpress WinForms (DevExpress.XtraBars): the look and feel shared by bars and dock panels (no bars are drawn here).
namespace DevExpress.XtraBars
{
    using System.ComponentModel;
    using DevExpress.LookAndFeel;

    public class BarAndDockingController : Component
    {
        private int m_updates;

        public BarAndDockingController()
        {
        }

        public BarAndDockingController(IContainer container)
        {
            container.Add(this);
        }

        public DevExpress.XtraBars.Docking.DockingAppearances AppearancesDocking { get; } = new DevExpress.XtraBars.Docking.DockingAppearances();
        public BarProperties PropertiesBar { get; } = new BarProperties();

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public string PaintStyleName { get; set; } = "Default";

        public bool IsUpdating => m_updates > 0;

        public void BeginUpdate() => m_updates++;

        public void EndUpdate() => m_updates--;
    }
}
