/*
 * Value converter that maps a bool to one of two strings taken from the converter parameter.
 * ProvideValue lazily creates one static instance and reuses it for all XAML uses.
 */
using System;
using System.Windows.Data;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public class BoolToStringConverter : System.Windows.Markup.MarkupExtension, IValueConverter
    {
        static BoolToStringConverter instance;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter is split on ':' with the true text first, so "Yes:No" yields "Yes" for
            // true and "No" for false. A parameter without a colon throws when the value is false.
            var targets = ((string)parameter).Split(':');
            if ((bool)value)
            {
                return targets[0];
            }
            else
            {
                return targets[1];
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Works one way only: converting back always yields null.
            return null;
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            if (instance == null)
            {
                instance = new BoolToStringConverter();
            }

            return instance;
        }
    }
}
