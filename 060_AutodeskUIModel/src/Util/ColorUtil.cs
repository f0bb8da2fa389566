/*
 * Turns a packed uint into an opaque brush using the top three bytes as red, green and blue; the
 * lowest byte is ignored.
 */
using System.Windows.Media;

namespace Autodesk.UIModel.Util
{
    class ColorUtil
    {
        public static SolidColorBrush RGBAToBrush(uint rgba)
        {
            // Example: 0xFF000080 gives red 255, green 0, blue 0.
            var replacingColor = Color.FromRgb((byte)((rgba >> 24) & 0xFF),
                                             (byte)((rgba >> 16) & 0xFF),
                                             (byte)((rgba >> 8) & 0xFF));

            return new SolidColorBrush(replacingColor);
        }
    }
}
