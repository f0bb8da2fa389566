/*
 * Builds a WPF image of a file's preview. It asks FilePreviewTerm for a 112 by 96 bitmap handle,
 * converts it, then releases it, and returns null when no handle comes back.
 */
using Autodesk.UIModel;
using Autodesk.Inventor.InvAIRLookResources.Util;
using System;
using System.Windows.Media;

namespace Autodesk.Inventor.UIModel.PropertyPanel.PunchCmd
{
    /// <summary>
    /// Singleton instance of file preview image factory.
    /// </summary>
    class FilePreviewImageFactory : IFilePreviewImageFactory
    {
        public static FilePreviewImageFactory Instance { get; } = new FilePreviewImageFactory();
        private const int Preview_cx = 112;
        private const int Preview_cy = 96;

        public ImageSource CreateFilePreviewImage(string filePath)
        {
            UInt64 hPreview = FilePreviewTerm.GetFilePreview(Preview_cx, Preview_cy, filePath);
            if (hPreview != 0)
            {
                var imageSource = InvUtil.GetBitmapSourceFromHBitmap(new IntPtr((long)hPreview));
                // Release comes after the conversion so the handle is still valid while it is
                // read.
                FilePreviewTerm.ReleaseFilePreview(hPreview);
                return imageSource;
            }

            return null;
        }
    }
}
