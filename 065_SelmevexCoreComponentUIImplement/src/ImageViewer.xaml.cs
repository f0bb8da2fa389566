/*
 * Shows a list of rendered page images and keeps a 1-based first-visible page number in step with
 * scrolling, in both directions. Setting Images fills the list box and decides whether the page
 * counter panel shows. Every scroll, resize or source update calls UpdatePageDisplay, which scans
 * the item containers for the first one the user can see and writes its number to the text block
 * and to FirstVisiblePageNumber. Setting FirstVisiblePageNumber from outside scrolls that page
 * into view, unless it is already the first visible one, so the write inside UpdatePageDisplay
 * causes no second scroll.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Selmevex.Core.Framework.Documents;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for ImageViewer.xaml
    /// </summary>
    public partial class ImageViewer
    {
        /// <summary>
        /// Changing this replaces the list's ItemsSource; adding or removing items in the same
        /// BindingList doesn't call OnImagesChanged, so the counter's visibility is decided only
        /// when a new list is assigned.
        /// </summary>
        public static readonly DependencyProperty ImagesProperty = DependencyProperty.Register(
            "Images", typeof(BindingList<DisplayedDocumentImageInfo>), typeof(ImageViewer),
            new UIPropertyMetadata(OnImagesChanged));

        /// <summary>
        /// Holds a 1-based page number, or -1 when no item is visible.
        /// </summary>
        public static readonly DependencyProperty FirstVisiblePageNumberProperty = DependencyProperty.Register(
            "FirstVisiblePageNumber", typeof(int), typeof(ImageViewer),
            new UIPropertyMetadata(OnFirstVisiblePageNumberChanged));

        public ImageViewer()
        {
            InitializeComponent();
        }

        public BindingList<DisplayedDocumentImageInfo> Images
        {
            get { return (BindingList<DisplayedDocumentImageInfo>)GetValue(ImagesProperty); }
            set { SetValue(ImagesProperty, value); }
        }

        public int FirstVisiblePageNumber
        {
            get { return (int)GetValue(FirstVisiblePageNumberProperty); }
            set { SetValue(FirstVisiblePageNumberProperty, value); }
        }

        private static void OnImagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ImageViewer control = (ImageViewer)d;
            BindingList<DisplayedDocumentImageInfo> images = (BindingList<DisplayedDocumentImageInfo>)e.NewValue;
            control.listBoxRenderedImages.ItemsSource = images;
            // The counter is hidden, keeping its layout space, when there is no list or any image
            // is truncated; an empty list leaves it visible.
            Visibility visibility = images == null || images.Any(x => x.IsTruncated) ? Visibility.Hidden : Visibility.Visible;
            control.stackPanelPagesShown.Visibility = visibility;
        }

        private static void OnFirstVisiblePageNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ImageViewer control = (ImageViewer)d;
            int newVal = (int)e.NewValue;
            // Page 1 maps to list index 0; a value of -1 gives -2 and fails the range check below.
            int newIndex = newVal - 1;
            ListBox listBoxRenderedImages = control.listBoxRenderedImages;
            // Both sides are 1-based page numbers. When UpdatePageDisplay writes the value it has
            // just measured, they match, so no scroll happens and the two callbacks don't feed
            // each other.
            if (control.FindFirstVisiblePageIndex(listBoxRenderedImages) != newVal)
            {
                if (newIndex >= 0 && newIndex < listBoxRenderedImages.Items.Count)
                {
                    listBoxRenderedImages.ScrollIntoView(listBoxRenderedImages.Items[newIndex]);
                }
            }
        }

        private void StackPanelScrollChanged(object sender, ManipulationCompletedEventArgs e)
        {
            UpdatePageDisplay();
        }

        private void ListBoxRenderedImagesSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdatePageDisplay();
        }

        private void ListBoxRenderedImagesSourceUpdated(object sender, DataTransferEventArgs e)
        {
            UpdatePageDisplay();
        }

        private void ListBoxRenderedImagesScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            UpdatePageDisplay();
        }

        private void UpdatePageDisplay()
        {
            // Yields -1 when no container is visible, and the text block then shows that -1.
            int firstVisibleIndex = FindFirstVisiblePageIndex(listBoxRenderedImages);
            textBlockPageNumber.Text = firstVisibleIndex.ToString(System.Globalization.CultureInfo.CurrentUICulture);
            FirstVisiblePageNumber = firstVisibleIndex;
        }

        /// <summary>
        /// Decides whether an item counts as on screen, in container coordinates where the top is
        /// 0. For a container 600 high (middle 300): an item at 100..500 passes the first test; one
        /// at 250..900 passes the second because its top is above the middle; one at -100..400
        /// passes the third because it reaches below the middle; one at -100..250 fails all three.
        /// A page counts once its top is in the upper half or it spans the middle.
        /// </summary>
        private static bool IsUserVisible(FrameworkElement element, FrameworkElement container)
        {
            // Items without a generated container, and items that aren't visible, never count.
            if (element == null || !element.IsVisible)
            {
                return false;
            }

            // TransformToAncestor requires element to be a descendant of container.
            Rect bounds = element.TransformToAncestor(container).TransformBounds(
                new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
            Rect rect = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);
            double containerMiddle = rect.Height / 2;

            // The comparisons are strict, so an item whose top sits exactly at 0 isn't caught by
            // the first two tests.
            if (rect.Top < bounds.Top && bounds.Bottom < rect.Bottom)
            {
                return true;
            }

            if (rect.Top < bounds.Top && bounds.Top < containerMiddle)
            {
                return true;
            }

            if (bounds.Top < rect.Top && containerMiddle < bounds.Bottom)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the 1-based position of the first item whose container passes IsUserVisible
        /// against gridMain, or -1 if none does. Items are checked in list order, so the scan stops
        /// at the topmost visible page.
        /// </summary>
        private int FindFirstVisiblePageIndex(ListBox itemsControl)
        {
            for (int i = 0; i < itemsControl.Items.Count; i++)
            {
                object item = itemsControl.Items[i];
                FrameworkElement itemElement = (ListBoxItem)itemsControl.ItemContainerGenerator.ContainerFromItem(item);
                if (IsUserVisible(itemElement, this.gridMain))
                {
                    return i + 1;
                }
            }

            return -1;
        }
    }
}
