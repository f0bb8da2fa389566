/*
 * Builds a new RibbonToolTip from a set of optional tooltip values. The nested helper holds plain
 * values: strings, a progressive flag and an already-built image. GetRibbonToolTip copies each
 * string that is non-null and non-empty onto a fresh tooltip and skips the rest. The main text is
 * wrapped in a TextBlock, and the expanded text in a StackPanel holding a single TextBlock.
 */
using Autodesk.Windows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public partial class APISupport
    {
        /// <summary>
        /// Helper class to store progressive tooltip data
        /// </summary>
        private class ProgressiveTooltipData
        {
            public string? Title { get; set; }
            public string? Content { get; set; }
            public string? Shortcut { get; set; }
            public string? ExpandedContent { get; set; }
            public bool IsProgressive { get; set; }
            public string? ExpandedImageUri { get; set; }
            public string? VideoUri { get; set; }
            /// <summary>
            /// When set, this image takes precedence over ExpandedImageUri, which is then never
            /// read.
            /// </summary>
            public BitmapSource? ExpandedImage { get; set; }

            public RibbonToolTip GetRibbonToolTip()
            {
                RibbonToolTip tooltip = new RibbonToolTip();

                // Set expanded image
                if (ExpandedImage != null)
                {
                    tooltip.ExpandedImage = ExpandedImage;
                }
                else if (!string.IsNullOrEmpty(ExpandedImageUri))
                {
                    // Any exception from parsing the URI or creating the BitmapImage is swallowed,
                    // so the tooltip is still returned, just without an expanded image.
                    try
                    {
                        Uri imageUri = new Uri(ExpandedImageUri, UriKind.RelativeOrAbsolute);
                        tooltip.ExpandedImage = new BitmapImage(imageUri);
                    }
                    catch
                    {
                        // Ignore image loading errors
                    }
                }

                // Set title
                if (!string.IsNullOrEmpty(Title))
                {
                    tooltip.Title = Title;
                }

                // Set main content (as TextBlock in RibbonToolTip.Content)
                if (!string.IsNullOrEmpty(Content))
                {
                    // Create or update TextBlock for content
                    TextBlock? contentBlock = tooltip.Content as TextBlock;
                    // An existing TextBlock in the new tooltip is reused; otherwise one is created
                    // and assigned before its text is set.
                    if (contentBlock == null)
                    {
                        contentBlock = new TextBlock();
                        tooltip.Content = contentBlock;
                    }
                    contentBlock.Text = Content;
                }

                // Set shortcut
                if (!string.IsNullOrEmpty(Shortcut))
                {
                    tooltip.Shortcut = Shortcut;
                }

                // Set expanded content and progressive flag
                if (!string.IsNullOrEmpty(ExpandedContent))
                {
                    // Create or update StackPanel with TextBlock inside for expanded content
                    StackPanel? expandedPanel = tooltip.ExpandedContent as StackPanel;
                    if (expandedPanel == null)
                    {
                        expandedPanel = new StackPanel();
                        expandedPanel.Children.Add(new TextBlock());
                        tooltip.ExpandedContent = expandedPanel;
                    }
                    UIElementCollection? children = expandedPanel.Children;
                    // Text is written only when the panel has exactly one child and that child is
                    // a TextBlock, which is the shape built just above; any other panel is left
                    // unchanged.
                    if (children != null && children.Count == 1)
                    {
                        TextBlock? expandedBlock = children[0] as TextBlock;
                        if (expandedBlock != null)
                        {
                            expandedBlock.Text = ExpandedContent;
                        }
                    }
                }
                // The flag is copied unconditionally, even when no expanded content or video was
                // supplied.
                tooltip.IsProgressive = IsProgressive;
                if (!string.IsNullOrEmpty(VideoUri))
                {
                    // A malformed VideoUri makes the Uri constructor throw, and that exception
                    // propagates out of GetRibbonToolTip.
                    Uri uri = new Uri(VideoUri, UriKind.RelativeOrAbsolute);
                    tooltip.ExpandedVideo = uri;
                }
                return tooltip;
            }
        }
    }
}
