using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace Autodesk.iLogic.CommonUI.Utility
{
	/// <summary>
	/// Sizes that follow the UI font, so that tree rows and their images grow with it.
	/// </summary>
	public static class SizeFromFont
	{
		/// <summary>
		/// Makes the images at least as tall as a line of the font (wider in proportion).
		/// </summary>
		public static void SetImageListHeightFromFont(this ImageCollection images, Font font) => SetImageListHeightFromFont(images.ImageList, font);

		public static void SetImageListHeightFromFont(ImageList images, Font font)
		{
			Size size = images.ImageSize;
			int height = Math.Min(256, Math.Max(size.Height, font.Height));
			images.ImageSize = new Size(Math.Min(256, size.Width * height / Math.Max(1, size.Height)), height);
		}
	}
}
