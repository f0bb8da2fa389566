using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Shows the element (Visible) when the bound value matches, and collapses it otherwise.
    /// </summary>
    public abstract class BaseVisibilityConverter : IValueConverter
    {
        protected abstract bool _Matches(Object value);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _Matches(value) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
