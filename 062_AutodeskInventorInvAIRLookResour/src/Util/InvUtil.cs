// Helpers of the host's ribbon resources: images from the host's icon and bitmap handles, and freeing them (user32, gdi32, comctl32).
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Autodesk.Inventor.InvAIRLookResources.Util
{
    /// <summary>
    /// The two image helpers give null for a zero handle instead of throwing.
    /// GetHIconFromBitmapSource works the other way round and gives back a new icon handle, which
    /// DestroyIcon releases.
    /// </summary>
    public static class InvUtil
    {
        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteGdiObject(IntPtr hObject);

        /// <summary>
        /// The two-argument overload below passes 0 as flags. A nonzero icon handle that comes back
        /// can be released with DestroyIcon.
        /// </summary>
        [DllImport("comctl32.dll")]
        public static extern IntPtr ImageList_GetIcon(IntPtr himl, int i, int flags);

        public static IntPtr ImageList_GetIcon(IntPtr himl, int i)
        {
            return ImageList_GetIcon(himl, i, 0);
        }

        public static BitmapSource GetBitmapSourceFromHIcon(IntPtr hIcon)
        {
            // Int32Rect.Empty takes the whole icon, and the empty size options keep its own size.
            return hIcon == IntPtr.Zero ? null : Imaging.CreateBitmapSourceFromHIcon(hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        public static BitmapSource GetBitmapSourceFromHBitmap(IntPtr hBitmap)
        {
            // IntPtr.Zero as the palette means the bitmap is read without a separate palette.
            return hBitmap == IntPtr.Zero ? null : Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>An icon handle of the image (the caller destroys it), or zero for none.</summary>
        public static IntPtr GetHIconFromBitmapSource(BitmapSource source)
        {
            if (source == null)
            {
                return IntPtr.Zero;
            }
            // The image goes through PNG bytes in memory, because System.Drawing.Bitmap is built
            // here from a stream and GetHicon then makes the icon from that Bitmap.
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            using (var stream = new System.IO.MemoryStream())
            {
                encoder.Save(stream);
                // Rewinds the stream, because Save leaves it at the end and the Bitmap must read
                // from the first byte.
                stream.Position = 0;
                using (var bitmap = new System.Drawing.Bitmap(stream))
                {
                    // The Bitmap is disposed on leaving the block, but the icon handle made from
                    // it stays valid until the caller destroys it.
                    return bitmap.GetHicon();
                }
            }
        }

        /// <summary>
        /// The keys use the default string comparer, so they are case-sensitive: "a.ipt" and
        /// "A.ipt" are two entries. Only ClearBufferedFileIcons empties the cache.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, object> s_fileIcons = new System.Collections.Generic.Dictionary<string, object>();

        /// <summary>The file type icons read so far, by file name.</summary>
        public static System.Collections.Generic.Dictionary<string, object> BufferedFileIcons => s_fileIcons;

        public static void ClearBufferedFileIcons()
        {
            s_fileIcons.Clear();
        }
    }
}
