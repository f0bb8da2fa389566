/*
 * Decides whether an edge symbol control is shown, from an integer position in values[0], an ISO
 * flag in values[1] and the control name passed as parameter. Position 0 shows the vertical
 * labels, 1 the horizontal ones, 2 both, and 3 the undefined labels. Each LOWER label and the ISO
 * label also need the flag set. The six text names are the same ones the margin converter
 * positions. An unmatched name, any other position or malformed input ends as Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.Inventor.UIModel.PropertyPanel.EdgeSymbolCmd
{
    public class EdgeSymbolVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2)
                return Visibility.Collapsed;

            if (!(parameter is string) ||
                !(values[0] is int) ||
                !(values[1] is bool))
                return Visibility.Collapsed;

            string name = (string)parameter;
            int iPosition = (int)values[0];
            bool bISO = (bool)values[1];

            switch (name)
            {
                case "IDC_EDGE_SYMBOL_TEXT_VERTICAL":
                    if (iPosition == 0 ||
                        iPosition == 2)
                        return Visibility.Visible;
                    break;
                case "IDC_EDGE_SYMBOL_TEXT_VERTICAL_LOWER":
                    if ((iPosition == 0 ||
                        iPosition == 2)
                            && bISO)
                        return Visibility.Visible;
                    break;
                case "IDC_EDGE_SYMBOL_TEXT_HORIZONTAL":
                    if (iPosition == 1 ||
                        iPosition == 2)
                        return Visibility.Visible;
                    break;
                case "IDC_EDGE_SYMBOL_TEXT_HORIZONTAL_LOWER":
                    if ((iPosition == 1 ||
                        iPosition == 2)
                            && bISO)
                        return Visibility.Visible;
                    break;
                case "IDC_EDGE_SYMBOL_TEXT_UNDEFINED":
                    if (iPosition == 3)
                        return Visibility.Visible;
                    break;
                case "IDC_EDGE_SYMBOL_TEXT_UNDEFINED_LOWER":
                    if (iPosition == 3 &&
                        bISO)
                        return Visibility.Visible;
                    break;
                // The ISO label appears only for position 0, not for position 2 where the vertical
                // labels are also shown.
                case "EDGE_SYMBOL_ISO_LABEL":
                    if (iPosition == 0 &&
                        bISO)
                        return Visibility.Visible;
                    break;
                // The plus-minus button is the opposite of the undefined lower label: it needs
                // position 3 with the ISO flag clear, so at most one of the two is visible.
                case "IDC_EDGE_SYMBOL_BUTTON_PLUS_MINUS":
                    if (iPosition == 3 &&
                        !bISO)
                        return Visibility.Visible;
                    break;

                default:
                    break;
            }

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
