/*
 * Maps mouse-over, focus and a third flag (values[0] to values[2]) to the focus, hover or default
 * brush from the application resources. An optional fourth value acts as an enable switch. Three
 * or four values are accepted. A wrong length, a null or unset first or second value, or an unset
 * fourth value gives Visibility.Hidden.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;

namespace Autodesk.Inventor.UIModel.PropertyPanel.HoleCmd
{
    public class RvecControlStateToBrushConverter : IMultiValueConverter
    {
        public Brush Normal { get; set; }
        public Brush Focused { get; set; }
        public Brush MouseOver { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length < 3 || values.Length > 4 ||
                values[0] == null || values[0] == DependencyProperty.UnsetValue ||
                values[1] == null || values[1] == DependencyProperty.UnsetValue  ||
                (values.Length == 4 && values[3] == DependencyProperty.UnsetValue))
                return Visibility.Hidden;

            bool bMouseOver = (bool)values[0];
            bool bFocus = (bool)values[1];
            bool count = (bool)values[2];
            
            // The enable check runs before focus, so a disabled control shows the default brush
            // even when focused. For example, mouse-over true, focus true and enable false gives
            // ImgDimensionDefault.
            if (values.Length == 4)
            {
                bool bEnable = (bool)values[3];
                if (!bEnable)
                {
                    return Application.Current.Resources["ImgDimensionDefault"] as SolidColorBrush;
                }
            }
                    
            if (bFocus)
                return Application.Current.Resources["ImgDimensionFocus"] as SolidColorBrush;
            else if (bMouseOver || count)
                return Application.Current.Resources["ImgDimensionHover"] as SolidColorBrush;
            else
                return Application.Current.Resources["ImgDimensionDefault"] as SolidColorBrush;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
