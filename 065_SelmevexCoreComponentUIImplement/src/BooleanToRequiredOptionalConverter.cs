/*
 * Converter that labels a bool as "Required" or "Optional". ProvideValue shares a single static
 * instance across all XAML uses.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public class BooleanToRequiredOptionalConverter : System.Windows.Markup.MarkupExtension, IValueConverter
    {
        static BooleanToRequiredOptionalConverter instance;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a bool, including null, falls back to "Optional", so only a
            // true value shows "Required".
            if (value is bool)
            {
                bool required = (bool)value;

                if (!required)
                    return "Optional";
                else
                    return "Required";
            }
            else
            {
                return "Optional";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws if a binding tries to write back, so any binding that uses this converter
            // must be one-way.
            throw new NotImplementedException();
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return instance ?? (instance = new BooleanToRequiredOptionalConverter());
        }
    }
}
