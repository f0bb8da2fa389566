/*
 * Multi-binding converter for a button's visibility that collapses it only when values[0] is true
 * and the remaining flags do not allow it; a value count other than five always leaves it visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.UIModel
{
    class RVECExtButtonConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0]: IsXPlaneSecondaryUIVisibility
            // value[1]: Is3D
            // value[2]: IsXPlane
            // value[3]: IsSurface
            // values[4]: not ParameterRoute in DeferredElements
            if (values.Length != 5)
                return Visibility.Visible;
            // true.Equals is false for null, DependencyProperty.UnsetValue or any non-bool, so
            // such inputs count as false throughout.
            if (!true.Equals(values[0]))
                return Visibility.Visible;
            // Example: {true, false, true, false, true} stays Visible, while {true, false, false,
            // false, true} and {true, true, false, false, false} both collapse.
            if (true.Equals(values[1]) || true.Equals(values[2]) || true.Equals(values[3]))
            {
                if (true.Equals(values[4]))
                    return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
