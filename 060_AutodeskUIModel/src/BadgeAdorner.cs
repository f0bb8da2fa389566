using System.Windows;

namespace Autodesk.UIModel
{
    /// <summary>    
    /// A subclass of the FrameworkElementAdorner specifically designed to work as a badge 
    /// in the UIM, styled after the UIMBadge.xaml.  
    /// </summary>  
    public class BadgeAdorner : FrameworkElementAdorner
    {
        /// <summary>
        /// Added on top of the base position, so it shifts the badge relative to the chosen corner.
        /// </summary>
        public  Vector  BadgeOffset;
        public  Vector  StrokeColorOverride;

        public BadgeAdorner(UIElement adornedElement) 
           :base (adornedElement)
        {
            // Badges default to the adorned element's top-right corner, inside its bounds.
            ChildPosition = AdornerPosition.TopRight;            
        }

        protected override Point CalculateChildPosition(Size finalSize)
        {
            return base.CalculateChildPosition(finalSize) + this.BadgeOffset;
        }
    }
}
