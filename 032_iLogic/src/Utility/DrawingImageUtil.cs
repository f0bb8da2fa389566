using System.Drawing;
using System.Drawing.Drawing2D;

namespace iLogic
{
    internal static class DrawingImageUtil
    {
        /// <summary>A new bitmap of the size with the image drawn into it (smoothly scaled).</summary>
        internal static Bitmap ResizeImage(Image image, int width, int height)
        {
            var result = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, 0, 0, width, height);
            }
            return result;
        }
    }
}
