using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>
    /// Utility methods related to the management of ImageList controls.
    /// </summary>
    public static class ImageListUtility
    {
        /// <summary>
        /// Adds a new <see cref="Bitmap"/> instance to an <see cref="ImageList"/>.
        /// </summary>
        /// <param name="imageList">The image list to which the bitmap is to be added</param>
        /// <param name="bitmap">The image to add to the image list</param>
        /// <returns>The index of the image which was added</returns>
        public static int AddImage(ImageList imageList, Bitmap bitmap)
        {
            imageList.Images.Add(bitmap);
            // Add appends at the end, so Count - 1 is the new image's index.
            return imageList.Images.Count - 1;
        }
    }
}
