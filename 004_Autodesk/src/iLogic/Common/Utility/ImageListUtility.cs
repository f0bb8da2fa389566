using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.iLogic.Common.Utility
{
	public static class ImageListUtility
	{ 
		/// <summary>
		/// Images.Add appends, so Count - 1 is the new bitmap's index.
		/// </summary>
		public static int AddImage(ImageList imageList, Bitmap bitmap)
		{
            // Add the new bitmap to the image list
            imageList.Images.Add(bitmap);
            // Return the last index added
            return imageList.Images.Count - 1;
		}
	}
}
