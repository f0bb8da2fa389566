/*
 * Exposes a copy of a managed bitmap as an OLE picture for the host's button definitions. The
 * first read of Handle creates the GDI bitmap handle, and later reads reuse it. Width and Height
 * convert pixels to HIMETRIC using the image's own resolution, and Render draws the image into a
 * device context the host supplies.
 */
using System;
using System.Drawing;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>An OLE picture over a copy of a managed image (sizes in HIMETRIC, as OLE gives them).</summary>
    public sealed class PictureDisp : stdole.IPictureDisp
    {
        internal enum PictureType : short
        {
            Bitmap = 1,
            Icon = 3,
        }

        private const int HimetricPerInch = 2540;

        private readonly short m_type;
        private IntPtr m_handle;

        internal PictureDisp(Bitmap image, short type)
        {
            Image = image;
            m_type = type;
        }

        /// <summary>Gets the picture as an image.</summary>
        public Bitmap Image { get; private set; }

        public int Handle
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    m_handle = Image.GetHbitmap();
                }
                return m_handle.ToInt32();
            }
        }

        public int hPal { get; set; }

        public short Type
        {
            get { return m_type; }
        }

        public int Width
        {
            get { return ToHimetric(Image.Width, Image.HorizontalResolution); }
        }

        public int Height
        {
            get { return ToHimetric(Image.Height, Image.VerticalResolution); }
        }

        /// <summary>
        /// Draws the whole image stretched into the destination rectangle x, y, cx, cy.
        /// </summary>
        public void Render(int hdc, int x, int y, int cx, int cy, int xSrc, int ySrc, int cxSrc, int cySrc, IntPtr prcWBounds)
        {
            using (Graphics graphics = Graphics.FromHdc(new IntPtr(hdc)))
            {
                graphics.DrawImage(Image, new Rectangle(x, y, cx, cy));
            }
        }

        /// <summary>
        /// For example, 32 pixels at 96 DPI gives 32 * 2540 / 96 = 846.67, which rounds to 847. A
        /// zero or negative resolution falls back to 96.
        /// </summary>
        private static int ToHimetric(int pixels, float dpi)
        {
            return (int)Math.Round(pixels * HimetricPerInch / (dpi > 0 ? dpi : 96f));
        }
    }
}
