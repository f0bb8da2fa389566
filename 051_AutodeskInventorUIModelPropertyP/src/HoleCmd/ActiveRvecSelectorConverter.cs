/*
 * Picks which of three control-state groups feeds a wrapped brush converter, based on the active
 * index in values[0]. Slots 1 to 6 hold a (mouse-over, focus) pair for each of indices 1 to 3.
 * Slot 7 is a shared flag passed as the third value of every group.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.Inventor.UIModel.PropertyPanel.HoleCmd
{
    public class ActiveRvecSelectorConverter : IMultiValueConverter
    {
        public IMultiValueConverter RvecControlStateToBrushConverter { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length != 8)
                return Visibility.Hidden;

            for (int i = 0; i < 8; i++)
            {
                // Any null or unset value among the eight gives Visibility.Hidden before the
                // wrapped converter is used. Past this loop, RvecControlStateToBrushConverter is
                // called with no null check, so it must be set.
                if (values[i] == null || values[i] == DependencyProperty.UnsetValue)
                    return Visibility.Hidden;
            }

            int nActiveRVEC = (int)values[0];

            if (nActiveRVEC == 1)
                return this.RvecControlStateToBrushConverter.Convert(new object[3] { values[1], values[2], values[7] }, targetType, parameter, culture);
            else if (nActiveRVEC == 2)
                return this.RvecControlStateToBrushConverter.Convert(new object[3] { values[3], values[4], values[7] }, targetType, parameter, culture);
            else if (nActiveRVEC == 3)
                return this.RvecControlStateToBrushConverter.Convert(new object[3] { values[5], values[6], values[7] }, targetType, parameter, culture);
            else
                return this.RvecControlStateToBrushConverter.Convert(new object[2] { false, false } , targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
