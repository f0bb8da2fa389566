/*
 * One-way WPF converter that shows an element for true and collapses it for false; it can be used
 * directly as a XAML markup extension.
 */
using System.Windows.Data;
using System.Windows;
using System;
using System.Windows.Markup;
using System.Globalization;

namespace Autodesk.iLogic.UI.EventsFireRules.View
{
    public class BooleanToVisibiltyCollapsedConverter : MarkupExtension,IValueConverter
    {
        private static BooleanToVisibiltyCollapsedConverter instance;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // System.Convert rules apply: null gives false and so Collapsed, the string "True"
            // gives Visible, and a string such as "yes" throws FormatException.
            return System.Convert.ToBoolean(value, CultureInfo.InvariantCulture)
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Hands out one lazily created shared instance for every XAML use.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if(instance is null)
            {
                instance = new BooleanToVisibiltyCollapsedConverter();
            }
            return instance;
        }
    }
}
