/*
 * Turns a TreeViewItem into a left margin of Length for each depth level, so deeper items sit
 * further right.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public class LeftMarginMultiplierConverter : IValueConverter
    {
        private double length;
        public double Length
        {
            get { return length; }
            set { length = value; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var item = value as TreeViewItem;
            if (item == null)
                return new Thickness(0);
            // Example: Length 19 and a depth of 2 give a left margin of 38; any value that is not
            // a TreeViewItem gets zero margin.
            return new Thickness(Length * item.GetDepth(), 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way use is possible; converting back throws.
            throw new NotImplementedException();
        }
    }
}
