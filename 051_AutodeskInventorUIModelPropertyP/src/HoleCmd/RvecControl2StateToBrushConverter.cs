/*
 * Chooses one of three application brushes for a control from its state flags, with focus winning
 * over hover. values[0] is mouse-over and values[1] is focus, and both are required. values[2] and
 * the optional values[3] count as hover only when set to true, so null or unset there falls back
 * to the default brush. A length outside three to four, or a missing first or second value, gives
 * Visibility.Hidden.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Autodesk.Inventor.UIModel.PropertyPanel.HoleCmd
{
    public class RvecControl2StateToBrushConverter : IMultiValueConverter
    {
        public Brush Normal { get; set; }
        public Brush Focused { get; set; }
        public Brush MouseOver { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length < 3 || values.Length > 4 ||
                values[0] == null || values[0] == DependencyProperty.UnsetValue ||
                values[1] == null || values[1] == DependencyProperty.UnsetValue)
                return Visibility.Hidden;
                                    
            bool bMouseOver = (bool)values[0];

            if ((bool)values[1])
                return Application.Current.Resources["ImgDimensionFocus"] as SolidColorBrush;
            else if (bMouseOver || (values[2] != null && values[2] != DependencyProperty.UnsetValue &&  (bool)values[2])
                    || (values.Length == 4 && values[3] != null && values[3] != DependencyProperty.UnsetValue && (bool)values[3]))
                return Application.Current.Resources["ImgDimensionHover"] as SolidColorBrush;
            else//UNSET also defaults to ImgDimensionDefaults
                 return Application.Current.Resources["ImgDimensionDefault"] as SolidColorBrush;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
