// Stand-in for DevExpress WinForms (DevExpress.XtraBars): the place of a manager's bars at one side of its form (the bars are tool strips docked there).
namespace DevExpress.XtraBars
{
    using System.Windows.Forms;

    public class BarDockControl : Control
    {
        public BarDockControl()
        {
            Size = System.Drawing.Size.Empty;
        }

        public BarManager Manager { get; set; }
    }
}
