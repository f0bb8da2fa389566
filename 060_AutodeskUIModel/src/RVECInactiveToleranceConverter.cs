/*
 * Multi-binding converter that shows an element for exactly one flag combination: values[0] true,
 * values[1] false, values[2] false and values[3] true. A wrong count or any null or unset input
 * collapses it, which also guarantees the bool casts below only see present values.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Autodesk.UIModel
{
    class RVECInactiveToleranceConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 4 || 
                values[0] == null || values[0] == DependencyProperty.UnsetValue ||
                values[1] == null || values[1] == DependencyProperty.UnsetValue ||
                values[2] == null || values[2] == DependencyProperty.UnsetValue ||
                values[3] == null || values[3] == DependencyProperty.UnsetValue)
                return Visibility.Collapsed;
            // Any other combination, for example {true, true, false, true}, is Collapsed.
            if ((bool)values[0] && !(bool)values[1] && !(bool)values[2] && (bool)values[3])
                return Visibility.Visible;
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
