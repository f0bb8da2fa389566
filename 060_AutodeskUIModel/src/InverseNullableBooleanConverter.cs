/*
 * Negates a nullable boolean in both binding directions. True and false come back inverted, and
 * anything that is not a bool, including null, yields null, so a three-state source such as an
 * indeterminate CheckBox stays indeterminate.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Converter for Nullable boolean "NOT" operation.
    /// </summary>
    /// <example>
    /// <CheckBox IsChecked="{Binding Path='IsAppearMode', Converter='{conv:InverseNullableBooleanConverter} }"/>
    /// </example>
    public class InverseNullableBooleanConverter : IValueConverter
    {
        #region Interface IValueConverter's Implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool? val = value as bool?;
            if (val == null)
                return null;

            return !val.Value;
        }

        /// <summary>
        /// ConvertBack applies the same negation, since NOT is its own inverse.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool? val = value as bool?;
            if (val == null)
                return null;

            return !val.Value;
        }

        #endregion Interface IValueConverter's Implementation
    }
}
