/*
 * WPF value converter that turns a bool into a SolidColorBrush, choosing one of two colors named
 * in the converter parameter. As a markup extension it lazily creates one static instance and
 * returns it to every XAML use.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public class BoolToSolidColorBrushConverter : System.Windows.Markup.MarkupExtension, IValueConverter
    {
        static BoolToSolidColorBrushConverter instance;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a bool; null or any other type throws on the cast.
            bool isWellKnown = (bool) value;

            // The parameter holds two color strings separated by a space, with the true color
            // first, so "Green Gray" gives a green brush for true and a gray brush for false.
            var color = ((string)parameter).Split(' ');

            return
                new System.Windows.Media.SolidColorBrush(isWellKnown ?
                    (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(color[0])
                     : (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(color[1]));
                    
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            if (instance == null)
            {
                instance = new BoolToSolidColorBrushConverter();
            }

            return instance;
        }
    }
}
