/*
 * An element that draws its Background brush as a rectangle reaching ItemWidth to each side of its
 * own origin, and ignores hit testing. Both properties are registered with AffectsRender, so
 * changing either one redraws the element.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Autodesk.Inventor.UIModel.Browser
{
    class InvBrowserBackground : FrameworkElement
    {
        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register("ItemWidth", typeof(Double), typeof(InvBrowserBackground), new FrameworkPropertyMetadata(
                (Double)0,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(Brush), typeof(InvBrowserBackground), new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public InvBrowserBackground()
            : base()
        {
            // Mouse input passes through to the elements underneath.
            IsHitTestVisible = false;
        }

        public Double ItemWidth
        {
            get { return (Double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Draws nothing for widths below 0.01 or when no brush is set.
            if (ItemWidth < 0.01 || Background == null)
                return;

            // Example: ItemWidth 200 covers x from -200 to 200, at this element's Height.
            drawingContext.DrawRectangle(Background, null, new Rect(-ItemWidth, 0, ItemWidth * 2, this.Height));
        }
    }
}
