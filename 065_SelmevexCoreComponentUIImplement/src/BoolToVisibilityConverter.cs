/*
 * Maps a bool to Visibility by a string parameter that is "True", "False", or "Collapsed" plus one
 * separator character plus one of those two. The prefix picks Collapsed instead of Hidden as the
 * non-visible value. As a markup extension it serves one shared instance.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public class BoolToVisibilityConverter : MarkupExtension, IValueConverter
    {
        private static BoolToVisibilityConverter boolToVisibilityConverter;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a bool and the parameter a string; with "False" as the flag the
            // mapping is inverted.
            bool b = (bool) value;
            string param = (string) parameter;

            Visibility emptyValue;

            if (param.StartsWith("Collapsed", StringComparison.OrdinalIgnoreCase))
            {
                emptyValue = Visibility.Collapsed;
                // Example: "Collapsed:False" loses ten characters, nine for the prefix and one for
                // the separator, leaving "False"; with b true the result is then Collapsed.
                param = param.Substring(10); //cut off the string Collapsed
            }
            else
            {
                emptyValue = Visibility.Hidden;
            }

            return bool.Parse(param) ? 
                b ? Visibility.Visible : emptyValue : 
                b ? emptyValue : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Creates the static converter on first use and returns that same instance for every later
        /// XAML use.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (boolToVisibilityConverter == null)
                boolToVisibilityConverter = new BoolToVisibilityConverter();

            return boolToVisibilityConverter;
        }

    }
}
