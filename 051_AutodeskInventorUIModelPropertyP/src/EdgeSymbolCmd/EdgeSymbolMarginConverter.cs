/*
 * Turns two boolean bindings and a control-name parameter into the WPF margin that places one edge
 * symbol text label. values[0] sets the top offset (0 when true, 23 when false), and values[1]
 * adds a 13-unit left indent. Each name then adds its own fixed left and top base. Wrong input
 * gives a zero Thickness.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.Inventor.UIModel.PropertyPanel.EdgeSymbolCmd
{
    public class EdgeSymbolMarginConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length != 2)
                return new Thickness(0, 0, 0, 0);

            if (!(parameter is string) ||
                !(values[0] is bool) ||
                !(values[1] is bool))
                return new Thickness(0, 0, 0, 0);

            string name = (string)parameter;
            // Use this to indent the label.
            const int marginDistance = 13;
            // The LOWER cases ignore this offset and use a fixed top equal to their upper case's
            // base plus 23. For example, HORIZONTAL_LOWER sits at 68, where HORIZONTAL sits when
            // values[0] is false.
            int baseMarginHeight = (bool)values[0] ? 0 : 23;
            int combinedMarginHeight = (bool)values[1] ? marginDistance : 0;

            switch (name)
            {
                case "IDC_EDGE_SYMBOL_TEXT_VERTICAL":
                    // Thickness is (left, top, right, bottom), so with values[0] false and
                    // values[1] true this gives (142, 23, 0, 0).
                    return new Thickness(129 + combinedMarginHeight, baseMarginHeight, 0, 0);
                case "IDC_EDGE_SYMBOL_TEXT_VERTICAL_LOWER":
                    return new Thickness(129 + combinedMarginHeight, 23, 0, 0);
                case "IDC_EDGE_SYMBOL_TEXT_HORIZONTAL":
                    return new Thickness(172 + combinedMarginHeight, 45 + baseMarginHeight, 0, 0);
                case "IDC_EDGE_SYMBOL_TEXT_HORIZONTAL_LOWER":
                    return new Thickness(172 + combinedMarginHeight, 68, 0, 0);
                case "IDC_EDGE_SYMBOL_TEXT_UNDEFINED":
                    return new Thickness(137 + combinedMarginHeight, 33 + baseMarginHeight, 0, 0);
                case "IDC_EDGE_SYMBOL_TEXT_UNDEFINED_LOWER":
                    return new Thickness(137 + combinedMarginHeight, 56, 0, 0);
                default:
                    return new Thickness(0, 0, 0, 0);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
