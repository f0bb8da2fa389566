/*
 * Defines a WPF attached property that lets any UI element carry a HighlightNew visibility. It is
 * registered under UIMItem's property name and defaults to Collapsed.
 */
using System.Windows;

namespace Autodesk.UIModel.Util
{
    public static class ItemProperties
    {
        public static readonly DependencyProperty HighlightNewProperty = DependencyProperty.RegisterAttached(UIMItem.HighlightPropertyName, typeof(Visibility), typeof(ItemProperties), new FrameworkPropertyMetadata(Visibility.Collapsed));
        public static Visibility GetHighlightNew(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(HighlightNewProperty);
        }

        public static void SetHighlightNew(DependencyObject obj, Visibility value)
        {
            obj.SetValue(HighlightNewProperty, value);
        }
    }
}
