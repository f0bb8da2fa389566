using System;
using System.Drawing;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>Converts icons and images to the OLE pictures that the host's button definitions take.</summary>
    public static class PictureDispConverter
    {
        public static stdole.IPictureDisp ToIPictureDisp(Icon icon)
        {
            return icon == null ? null : new PictureDisp(icon.ToBitmap(), (short)PictureDisp.PictureType.Icon);
        }

        public static stdole.IPictureDisp ToIPictureDisp(Image image)
        {
            return image == null ? null : new PictureDisp(new Bitmap(image), (short)PictureDisp.PictureType.Bitmap);
        }
    }
}
