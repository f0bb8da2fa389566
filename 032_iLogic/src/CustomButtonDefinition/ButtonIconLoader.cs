/*
 * Finds custom PNG icons stored next to a file and turns them into COM pictures for button
 * definitions. Each icon is named after its owner plus a theme and size suffix, such as
 * ".dark.large.png". GetAssociatedIcons asks for a small (16 px) and a large (32 px) picture, and
 * each one goes through GetOneSizeImage. That method probes up to four candidate files, loads the
 * first that decodes and scales it to the requested pixel size. MatchesFileName and
 * GetSmallPngPath use the same suffix scheme, which lets callers map an icon file name back to its
 * owner's name.
 */
using System;
using System.Drawing;
using System.IO;
using Autodesk.iLogic.CommonUI.Utility;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.CommonUI.UI;
using stdole;
using Autodesk.InventorAddins.Common;

namespace iLogic.CustomButtonDefinition
{
    internal class ButtonIconLoader
    {
        /// <summary>
        /// Builds the lower-case suffix placed between the owner's base name and ".png"; for
        /// example, dark and small give ".dark.small".
        /// </summary>
        internal static string GetSuffix(bool dark, bool large)
        {
            var theme = dark ? "dark" : "light";
            var size = large ? "large" : "small";
            return "." + theme + "." + size;
        }

        /// <summary>
        /// Either member of the result is null when no candidate file for that size could be
        /// loaded, and callers then fall back to their own defaults.
        /// </summary>
        internal static SmallAndLargeIcons GetAssociatedIcons(string filePath, bool darkTheme)
        {
            var smallIcon = GetOneSizeIcon(filePath, darkTheme, false);
            var largeIcon = GetOneSizeIcon(filePath, darkTheme, true);
            return new SmallAndLargeIcons(smallIcon, largeIcon);
        }

        /// <summary>
        /// Returns null when no image was found; the loaded bitmap is disposed once it has been
        /// converted.
        /// </summary>
        private static IPictureDisp GetOneSizeIcon(string filePath, bool darkTheme, bool large)
        {
            var image = GetOneSizeImage(filePath, darkTheme, large);
            if (image == null)
            {
                return null;
            }

            using (image)
            {
                return PictureDispConverter.ToIPictureDisp(image);
            }
        }

        /// <summary>
        /// Tries the preferred theme first and, within each theme, the preferred size first. For
        /// dark and large the order is .dark.large, .dark.small, .light.large, .light.small.
        /// Returns null only when none of the four files loads.
        /// </summary>
        internal static Image GetOneSizeImage(string filePath, bool darkTheme, bool large)
        {
            for (var t = 0; t <= 1; ++t)
            {
                var dark = t == 0 ? darkTheme : !darkTheme;
                for (var s = 0; s <= 1; ++s)
                {
                    var sizeLarge = s == 0 ? large : !large;
                    var suffix = GetSuffix(dark, sizeLarge);
                    // Passes the requested size rather than sizeLarge, so a fallback file of the
                    // other size is rescaled to 32 px when large is true and 16 px otherwise. One
                    // existing file can therefore supply both sizes.
                    var image = GetImage(GetFullIconPath(filePath, suffix), large);
                    if (image != null)
                    {
                        return image;
                    }
                }
            }
            return null;
        }

        private static string GetFullIconPath(string filePath, string iconSuffix)
        {
            // Keeps the owner's folder and drops its extension; C:\R\a.iLogicVb with ".dark.small"
            // gives C:\R\a.dark.small, and ".png" is appended later.
            return Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath) + iconSuffix);
        }

        internal static string GetSmallPngPath(string filePath)
        {
            // Uses the current theme and the small size only, and adds the extension itself.
            return GetFullIconPath(filePath, GetSuffix(ThemeState.IsDarkTheme, false)) + ".png";
        }

        private static Image GetImage(string filePath, bool large)
        {
            return GetImage(filePath, large ? 32 : 16);
        }

        private static Image GetImage(string filePath, int sizeInPixels)
        {
            // Candidate paths arrive without an extension, and a missing file yields null instead
            // of an exception.
            var fullFilePath = filePath + ".png";
            if (File.Exists(fullFilePath))
            {
                return GetImageByFullName(fullFilePath, sizeInPixels);
            }
            return null;
        }

        /// <summary>
        /// Any failure to open, decode or resize yields null. Image.FromStream needs its stream for
        /// the image's lifetime, so a new Bitmap is returned and both the stream and the decoded
        /// image are disposed here.
        /// </summary>
        internal static Image GetImageByFullName(string filePath, int sizeInPixels)
        {
            try
            {
                using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                using (var image = Image.FromStream(fileStream, true))
                {
                    // Only an exact square of the requested size skips resizing; a 24x24 file
                    // requested at 16 px is resized to 16x16.
                    if (image.Width != sizeInPixels || image.Height != sizeInPixels)
                    {
                        using (var result = DrawingImageUtil.ResizeImage(image, sizeInPixels, sizeInPixels))
                        {
                            return ImageCopy(result);
                        }
                    }
                    return ImageCopy(image);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static Image ImageCopy(Image image) => new Bitmap(image);

        /// <summary>
        /// Compares case-insensitively and is true when the icon name equals the owner name plus
        /// any of the four suffixes. For example, "Part1" matches "part1.Dark.Small" but not
        /// "Part1.dark".
        /// </summary>
        internal static bool MatchesFileName(string fileNameNoExtension, string iconFileNameNoExtension)
        {
            return
                string.Equals(iconFileNameNoExtension, fileNameNoExtension + GetSuffix(false, false), StringComparison.OrdinalIgnoreCase) ||
                string.Equals(iconFileNameNoExtension, fileNameNoExtension + GetSuffix(false, true), StringComparison.OrdinalIgnoreCase) ||
                string.Equals(iconFileNameNoExtension, fileNameNoExtension + GetSuffix(true, false), StringComparison.OrdinalIgnoreCase) ||
                string.Equals(iconFileNameNoExtension, fileNameNoExtension + GetSuffix(true, true), StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Holds one picture per button size; either may be null.
    /// </summary>
    internal class SmallAndLargeIcons
    {
        internal IPictureDisp SmallIcon { get; }
        internal IPictureDisp LargeIcon { get; }

        internal SmallAndLargeIcons(IPictureDisp smallIcon, IPictureDisp largeIcon)
        {
            SmallIcon = smallIcon;
            LargeIcon = largeIcon;
        }
    }
}
