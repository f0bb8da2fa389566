// Stand-in for DevExpress WinForms (DevExpress.XtraBars): the client area of a dock panel.
namespace DevExpress.XtraBars.Docking
{
    using System.Windows.Forms;

    public class ControlContainer : Panel
    {
        public ControlContainer()
        {
            Dock = DockStyle.Fill;
        }
    }
}
