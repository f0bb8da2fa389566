using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public static class InvFlowRibbonUtil
    {
        /// <summary>The host's command handler, the one that GlobalCommandHandler.Initialize was given.</summary>
        public static InvInternalCmdHandler MessageDispatcher { get; internal set; }

        /// <summary>A command that ran is no longer new: it is registered as launched, which ends its highlight.</summary>
        public static void HighlightNewRibbonAutoHide(string cmdInternalName)
        {
            HighlightNewCmdStates.Instance.Register(cmdInternalName, true);
        }

        /// <summary>Turns the ribbon's highlight of new commands on or off and shows it anew.</summary>
        public static void HighlightRibbon(bool on)
        {
            HighlightNewManager.Instance.IsHighlightRibbon = on;
            HighlightNewManager.Instance.RefreshHighlightNew();
        }

        public static bool GetConstructionEnvironmentEnabledFlag()
        {
            return MessageDispatcher != null && MessageDispatcher.GetConstructionEnvironmentEnabledFlag();
        }

        /// <summary>A command of the host's own (not an add-in's).</summary>
        public static bool IsInternalItem(string id)
        {
            return MessageDispatcher != null && MessageDispatcher.IsCommandBuildIn(id);
        }

        /// <summary>The image file of a command in the current theme's folder.</summary>
        public static string CommandImageFileName(string id, bool large)
        {
            return InvThemeManager.Instance.GetThemeImagePath(large) + id + ".png";
        }

        /// <summary>The image file of a file type's icon.</summary>
        public static string BuildFileIconName(string imageId, bool large, bool dark)
        {
            return InvThemeManager.Instance.GetThemeImagePath(large) + "FileIcons" + Path.DirectorySeparatorChar + imageId + (dark ? "_Dark" : "") + ".png";
        }

        public static bool IsImageAvailable(string id)
        {
            return File.Exists(CommandImageFileName(id, false));
        }

        /// <summary>The image of that file, or null when there is none.</summary>
        public static ImageSource Image(string fileName)
        {
            return File.Exists(fileName) ? new BitmapImage(new Uri(fileName, UriKind.Absolute)) : null;
        }

        public static ImageSource Image(string id, bool large, bool dark = false)
        {
            return Image(dark ? CommandImageFileName(id + "_Dark", large) : CommandImageFileName(id, large));
        }

        public static ImageSource Image(RibbonItem item, bool large)
        {
            return Image(item.Id, large);
        }

        /// <summary>Gives the item its command's small and large images (an image id set for it first).</summary>
        public static void InitializeImage(RibbonItem item)
        {
            string id = InvControls.GetImageId(item);
            ReLoadButtonImage(item, string.IsNullOrEmpty(id) ? item.Id : id);
        }

        public static void InitializeButton(RibbonItem item)
        {
            InitializeButton(item, true);
        }

        public static void InitializeButton(RibbonItem item, bool showText)
        {
            InitializeImage(item);
            item.ShowImage = true;
            item.ShowText = showText;
        }

        /// <summary>An item of File New: its type key, text, sub id and the icons the host handed in.</summary>
        public static void InitializeFileNewItem(InvApplicationMenuItem item, string typeKey, string text, string uid, IntPtr hIcon, IntPtr hLargeIcon)
        {
            item.TypeKey = typeKey;
            item.Text = text;
            InvControls.SetSubId(item, uid);
            item.Image = Util.InvUtil.GetBitmapSourceFromHIcon(hIcon);
            item.LargeImage = Util.InvUtil.GetBitmapSourceFromHIcon(hLargeIcon);
        }

        public static void ReLoadButtonImage(RibbonItem item, string id)
        {
            item.Image = Image(id, false);
            item.LargeImage = Image(id, true);
        }

        public static void ReLoadButtonImages(RibbonItemCollection items)
        {
            foreach (RibbonItem item in items)
            {
                if (!string.IsNullOrEmpty(item.Id))
                {
                    ReLoadButtonImage(item, GlobalCommandHandler.TranslateCommandId(item.Id));
                }
                RibbonItemCollection children = InvChildItems.GetChildItems(item);
                if (children != null)
                {
                    ReLoadButtonImages(children);
                }
            }
        }

        /// <summary>The parts of the progressive tooltip that is being shown, as the host gives them.</summary>
        public static RibbonToolTip ToolTipProperties { get; } = new RibbonToolTip();

        public static void SetToolTipProperties(string title, string content, string shortcut, string expandedContent, IntPtr hExpandedImage)
        {
            SetToolTipText(title, content, shortcut, expandedContent);
            ToolTipProperties.ExpandedImage = Util.InvUtil.GetBitmapSourceFromHIcon(hExpandedImage);
        }

        public static void SetToolTipPropertiesUri(string title, string content, string shortcut, string expandedContent, string expandedImageUri)
        {
            SetToolTipText(title, content, shortcut, expandedContent);
            ToolTipProperties.ExpandedImage = string.IsNullOrEmpty(expandedImageUri) ? null : new BitmapImage(new Uri(expandedImageUri, UriKind.RelativeOrAbsolute));
        }

        private static void SetToolTipText(string title, string content, string shortcut, string expandedContent)
        {
            ToolTipProperties.Title = title;
            ToolTipProperties.Content = content;
            ToolTipProperties.Shortcut = shortcut;
            ToolTipProperties.ExpandedContent = expandedContent;
        }
    }
}
