// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a button's image (an SVG image is kept, not rendered).
namespace DevExpress.XtraEditors
{
    using DevExpress.Utils.Svg;

    public class SimpleButtonImageOptions
    {
        public SvgImage SvgImage { get; set; }
        public ImageLocation Location { get; set; }
    }
}
