using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Autodesk.UIModel
{
    /// <summary>    
    /// An adorner for FrameworkElements with the ability to directly set the target's 
    /// AdornerLayer and position (child of class) relative to the adorned element. 
    /// 
    /// Modified from https://msdn.microsoft.com/en-us/library/ms742806.aspx  
    /// to remove unnecessary UIElement functionality.
    /// </summary>  
    public class FrameworkElementAdorner : System.Windows.Documents.Adorner
    {
        FrameworkElement visualChild;

        // Be sure to call the base class constructor.  
        public FrameworkElementAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        // Be sure to override the VisualChildrenCount property.  
        protected override int VisualChildrenCount
        {
            // The adorner hosts at most one visual, the Child; with no child it reports zero
            // children.
            get { return visualChild == null ? 0 : 1; }
        }

        // Provide the required override for the Child property.  
        public FrameworkElement Child
        {
            get
            {
                return visualChild;
            }

            set
            {
                // The old child must leave the visual tree before the new one is added, or a
                // reused element would have two parents.
                if (visualChild != null)
                {
                    RemoveVisualChild(visualChild);
                }
                
                visualChild = value;

                if (visualChild != null)
                {
                    AddVisualChild(visualChild);
                }
            }
        }

        public AdornerPosition ChildPosition { get; set; }

        // Be sure to override the GetVisualChild method.  
        protected override Visual GetVisualChild(int index)
        {
            // Only index 0 is valid because there is never more than one child.
            if (index != 0) { throw new ArgumentOutOfRangeException(); }

            return visualChild;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Measure and arrange assume Child is set; calling either with no child throws a null
            // reference.
            visualChild.Measure(constraint);
            return visualChild.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The rectangle uses the full final size at the computed offset, so the child is laid
            // out at the adorner's size.
            Rect childRect = new Rect(CalculateChildPosition(finalSize), finalSize);

            visualChild.Arrange(childRect);

            return new Size(visualChild.ActualWidth, visualChild.ActualHeight);
        }

        /// <summary>    
        /// Returns the point where the adorner's child should be placed 
        /// based on the given size. 
        /// 
        /// Note: Predicated on the ChildPosition, but can be overridden to 
        /// calculate a custom position.  
        /// </summary>  
        /// <param name="finalSize">The given frameworkElement size.</param>  
        protected virtual Point CalculateChildPosition(Size finalSize)
        {
            // Corner positions are taken from the adorned element's render size, so the origin is
            // its top-left at 0,0.
            var adorneeSize = new Rect(AdornedElement.RenderSize);

            switch (ChildPosition)
            {
                case (AdornerPosition.Default):
                    return new Point(0, 0);

                case (AdornerPosition.CenterTopLeft):
                    // The Center cases put the child's centre on a corner. For a 100x40 target and
                    // a 12x12 child, CenterTopRight gives (94, -6).
                    return new Point(adorneeSize.TopLeft.X - (finalSize.Width / 2), 
                                     adorneeSize.TopLeft.Y - (finalSize.Height / 2));

                case (AdornerPosition.CenterTopRight):
                    return new Point(adorneeSize.TopRight.X - (finalSize.Width / 2),
                                     adorneeSize.TopRight.Y - (finalSize.Height / 2));

                case (AdornerPosition.CenterBottomLeft):
                    return new Point(adorneeSize.BottomLeft.X - (finalSize.Width / 2),
                                     adorneeSize.BottomLeft.Y - (finalSize.Height / 2));

                case (AdornerPosition.CenterBottomRight):
                    return new Point(adorneeSize.BottomRight.X - (finalSize.Width / 2),
                                     adorneeSize.BottomRight.Y - (finalSize.Height / 2));

                case (AdornerPosition.TopLeft):
                    return new Point(0, 0);

                case (AdornerPosition.TopRight):
                    // The plain corner cases keep the child inside the target. For a 100x40 target
                    // and a 12x12 child, TopRight gives (88, 0).
                    return new Point(adorneeSize.TopRight.X - finalSize.Width, 0);

                case (AdornerPosition.BottomLeft):
                    return new Point(0, adorneeSize.BottomLeft.Y - finalSize.Height);

                case (AdornerPosition.BottomRight):
                    return new Point(adorneeSize.BottomRight.X - finalSize.Width, adorneeSize.BottomRight.Y - finalSize.Height);
            }

            // Any position value not listed above falls back to the origin.
            return new Point(0, 0);
        }
    }
}
