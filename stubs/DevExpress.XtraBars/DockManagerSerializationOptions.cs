// Stand-in for DevExpress WinForms (DevExpress.XtraBars): what a restored layout sets.
namespace DevExpress.XtraBars.Docking
{
    public class DockManagerSerializationOptions
    {
        public bool RestoreDockPanelsText { get; set; } = true;
    }
}
