/*
 * Converter that shows an element only when a bound sequence has at least one item. Like the other
 * converters here, it hands out one shared instance from ProvideValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public class IEnumerableToVisibilityConverter : System.Windows.Markup.MarkupExtension, IValueConverter
    {
        static IEnumerableToVisibilityConverter instance;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // Uses Hidden rather than Collapsed, so the element keeps its layout space while
                // there is nothing to show.
                return Visibility.Hidden;
            }
            else
            {
                // Returns at the first item, so at most one element is enumerated. A non-null
                // value that is not IEnumerable throws on the cast.
                foreach (var x in (IEnumerable)value)
                {
                    return Visibility.Visible;
                }

                return Visibility.Hidden;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return instance ?? (instance = new IEnumerableToVisibilityConverter());
        }
    }
}
