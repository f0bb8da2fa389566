// Stand-in for DevExpress WinForms (DevExpress.Utils): which settings of an appearance are in use.
namespace DevExpress.Utils
{
    public class AppearanceOptions
    {
        public bool UseTextOptions { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
    }
}
