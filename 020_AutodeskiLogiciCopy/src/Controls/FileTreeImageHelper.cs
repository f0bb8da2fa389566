/*
 * Builds and caches a 16x16, 32-bit ImageList of icons for the folders and files shown in a tree.
 * GetImageIndex looks up a cache key first: one fixed key shared by all directories, another
 * shared by all UNC paths, and otherwise the file's extension, compared case-insensitively. On a
 * miss it loads an icon, shrinks it if needed, appends it to the list and records its index, so
 * each key loads an icon only once. The constructor creates the list, so it exists before any
 * lookup.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.ViewInfo;
using Autodesk.iLogic.CommonUI.Resources;

#endregion
namespace Autodesk.iLogic.iCopy.Controls
{
	class FileTreeImageHelper
	{
		private Dictionary<string, int> IconIndices = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		public FileTreeImageHelper()
		{
			CreateImageList();
		}

		public ImageList ImageList { get; private set; }

		public int GetImageIndex(System.IO.FileSystemInfo fileSystemInfo)
		{
			string imageKey = ExtensionIdentifier(fileSystemInfo);
			int iconIndex;
			if (IconIndices.TryGetValue(imageKey, out iconIndex))
				return iconIndex;

			// The list's current count is the position that the Add below gives the new image,
			// because Add appends at the end.
			iconIndex = this.ImageList.Images.Count;
			Bitmap icon = GetFileIcon(fileSystemInfo);
			// Icons wider than 16 pixels are redrawn into a 16x16 bitmap with bicubic
			// interpolation; narrower ones are added unchanged.
			if (icon.Width > 16)
			{
				this.ImageList.Images.Add(InterpolateIconTo16x16(icon));
			}
			else
			{
				this.ImageList.Images.Add(icon);
			}
			this.IconIndices[imageKey] = iconIndex;
			return iconIndex;
		}

		private void CreateImageList()
		{
			this.ImageList = new ImageList();
			this.ImageList.ColorDepth = ColorDepth.Depth32Bit;
			this.ImageList.ImageSize = new Size(16, 16);
		}

		private static string ExtensionIdentifier(FileSystemInfo fileSystemInfo)
		{
			if (fileSystemInfo is DirectoryInfo)
				return "\\";
			if (IsUNCPath(fileSystemInfo.FullName))
				return @"\\";
			return fileSystemInfo.Extension;
		}

		private static Bitmap GetFileIcon(FileSystemInfo fileSystemInfo)
		{
			Bitmap icon = null;
			string fileFullName = fileSystemInfo.FullName;
			if (fileSystemInfo is DirectoryInfo)
				return CommonLightImages.Folder;

			// UNC paths skip the shell icon lookup, and any exception from ExtractAssociatedIcon
			// is swallowed; both cases fall back to the generic file image below.
			if (!IsUNCPath(fileFullName))
			{
				try
				{
					icon = System.Drawing.Icon.ExtractAssociatedIcon(fileFullName).ToBitmap();
				}
				catch
				{
				}
			}

			if (null == icon)
				icon = CommonLightImages.GenericFile;
			return icon;
		}

		private static bool IsUNCPath(string filePath)
		{
			//determined by the fact that its double slash '\\' in the first index of the string.
			return filePath.StartsWith(@"\\", StringComparison.Ordinal);
		}

		private static Bitmap InterpolateIconTo16x16(Bitmap bm)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
			{
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				// The source rectangle covers the whole bitmap, so a 32x32 icon is scaled to half
				// its size in each direction.
				graphics.DrawImage(bm, new Rectangle(0, 0, 16, 16), new Rectangle(0, 0, bm.Width, bm.Height), GraphicsUnit.Pixel);
			}
			return bitmap;
		}
	}
}
