// Stand-in for DevExpress WinForms (DevExpress.XtraBars): how bars are drawn.
namespace DevExpress.XtraBars
{
    public class BarProperties
    {
        public bool AllowLinkLighting { get; set; } = true;
    }
}
