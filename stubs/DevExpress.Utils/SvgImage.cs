// Stand-in for DevExpress WinForms (DevExpress.Utils): an SVG image, kept as its bytes (the stand-in renders no SVG).
namespace DevExpress.Utils.Svg
{
    public class SvgImage
    {
        public SvgImage(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }

        public static implicit operator SvgImage(byte[] data) => data == null ? null : new SvgImage(data);
    }
}
