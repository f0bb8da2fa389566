// Stand-in for DevExpress WinForms (DevExpress.XtraBars): a tool bar: its name, dock place and the items it shows (a WinForms tool strip once its manager's form exists).
namespace DevExpress.XtraBars
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class Bar
    {
        public string BarName { get; set; } = "";
        public string Text { get; set; } = "";
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public OptionsBar OptionsBar { get; } = new OptionsBar();

        internal ToolStrip Strip { get; set; }
    }
}
