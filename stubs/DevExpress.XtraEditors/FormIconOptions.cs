// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the icon of a form's title bar, given as an SVG image.
namespace DevExpress.XtraEditors
{
    using DevExpress.Utils.Svg;

    public class FormIconOptions
    {
        public SvgImage SvgImage { get; set; }
        public bool ShowIcon { get; set; } = true;
        public System.Drawing.Icon Icon { get; set; }
    }
}
