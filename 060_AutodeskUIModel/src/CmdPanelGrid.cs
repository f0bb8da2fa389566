/*
 * A panel that stacks its children in one column. All children except the first one with
 * ScrollPart set are measured with unlimited height. That one child is then measured with whatever
 * height is left. Arrange places every child, in collection order, at its desired height, one
 * below another, at full width.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Custom grid control that supports scrollable area separation.
    /// Each panel grid is split into 2 parts. Thhe top part keeps its original size.
    /// The bottom part, whose scroll control is designated by ScrollPart attribute.
    /// </summary>
    public class CmdPanelGrid : Panel
    {
        /// <summary>
        /// Registered as an attached property with CmdPanel as owner and a default of false.
        /// </summary>
        public static readonly DependencyProperty ScrollPartProperty = DependencyProperty.RegisterAttached("ScrollPart", typeof (bool),
                                                                                                            typeof (CmdPanel),
                                                                                                            new PropertyMetadata(false));

        public static bool GetScrollPart(DependencyObject obj)
        {
            return (bool) obj.GetValue(ScrollPartProperty);
        }

        public static void SetScrollPart(DependencyObject obj, bool value)
        {
            obj.SetValue(ScrollPartProperty, value);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Size left = availableSize;
            left.Height = double.PositiveInfinity;

            UIElementCollection children = InternalChildren;
            int splitIndex = -1;
            Size size = default(Size);
            for (int i = 0, count = children.Count; i < count; i++)
            {
                UIElement child = children[i];
                if (child == null)
                {
                    continue;
                }
                // Only the first flagged child is deferred; any later flagged child is measured
                // like the rest.
                if (splitIndex == -1 && GetScrollPart(child))
                {
                    splitIndex = i;
                    continue;
                }
                child.Measure(left);
                Size cds = child.DesiredSize;
                size.Height += cds.Height;
                size.Width = System.Math.Max(size.Width, cds.Width);
            }
            if (splitIndex != -1)
            {
                // For example, with 500 available and fixed children totaling 320, the scroll part
                // gets 180. If the fixed children exceed 500, it gets 0. An infinite available
                // height stays infinite.
                left.Height = System.Math.Max(0, availableSize.Height - size.Height);
                UIElement child = children[splitIndex];
                child.Measure(left);
                Size cds = child.DesiredSize;
                size.Height += cds.Height;
                size.Width = System.Math.Max(size.Width, cds.Width);
            }
            return size;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            UIElementCollection children = InternalChildren;
            Rect bounds = new Rect(finalSize);
            for (int i = 0, count = children.Count; i < count; i++)
            {
                UIElement child = children[i];
                if (child == null)
                {
                    continue;
                }
                // The scroll part sits at its own index position, not necessarily at the bottom.
                bounds.Height = child.DesiredSize.Height;
                child.Arrange(bounds);
                bounds.Y = bounds.Bottom;
            }
            // The full final size is reported, whatever the children's total height.
            return finalSize;
        }
    }
}
