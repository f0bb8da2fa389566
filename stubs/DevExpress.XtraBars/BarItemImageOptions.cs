// Stand-in for DevExpress WinForms (DevExpress.XtraBars): an item's images (SVG images are kept, not drawn).
namespace DevExpress.XtraBars
{
    using System.Drawing;
    using DevExpress.Utils.Svg;

    public class BarItemImageOptions
    {
        public SvgImage SvgImage { get; set; }
        public Image Image { get; set; }
    }
}
