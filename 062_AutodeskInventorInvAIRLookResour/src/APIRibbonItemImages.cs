// The images that API-created ribbon items were given, by command name, so that a moved item gets them back.
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public static class APIRibbonItemImages
    {
        // Kept as objects, so that the class names no WPF type in its fields.
        private static readonly Dictionary<string, object[]> s_images = new Dictionary<string, object[]>();

        public static void CacheRibbonImages(string cmdInternalName, BitmapSource image, BitmapSource largeImage)
        {
            s_images[cmdInternalName] = new object[] { image, largeImage };
        }

        public static BitmapSource GetCachedRibbonImages(string cmdInternalName, bool large)
        {
            object[] images;
            return s_images.TryGetValue(cmdInternalName, out images) ? (BitmapSource)images[large ? 1 : 0] : null;
        }
    }
}
