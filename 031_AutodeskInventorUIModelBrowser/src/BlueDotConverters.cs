using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>A blue dot row's marker: an asterisk for the row that is active (the member being edited).</summary>
    public class BlueDotAsteriskConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool active && active ? "*" : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A blue dot row's overrides as one text, separated by commas.</summary>
    public class JoinStringListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IEnumerable<string> strings ? string.Join(", ", strings) : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
