/*
 * Several value converters turn a bound value into a WPF visibility decision. Four subclasses of
 * BaseVisibilityConverter each supply only a match test, unboxing the value with a direct cast, so
 * a value of another type throws InvalidCastException. One standalone multi-value converter
 * compares two doubles itself and returns Hidden when they are equal within a tolerance.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.UIModel
{
    public class BooleanToVisibilityConverter : BaseVisibilityConverter
    {
        protected override bool _Matches(Object value)
        {
            return (bool) value;
        }
    }

    public class IntegerToVisibilityConverter : BaseVisibilityConverter
    {
        public int TargetInteger { get; set; }

        protected override bool _Matches(Object value)
        {
            return TargetInteger == (int) value;
        }
    }

    public class DoubleToVisibilityConverter : BaseVisibilityConverter
    {
        /// <summary>
        /// This is an absolute tolerance. For example, a target of 2.0 matches 2.0000005 but not
        /// 2.00001.
        /// </summary>
        private const double diff = 0.000001;

        public double TargetDouble { get; set; }

        protected override bool _Matches(Object value)
        {
            return System.Math.Abs(TargetDouble - (double)value) < diff;
        }
    }

    public class EqualDoubleToVisibilityConverter : System.Windows.Data.IMultiValueConverter
    {
        private const double diff = 0.000001;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double valueFromSource = (double)values[0];
            double valueFromTarget = (double)values[1];
            // Both values must be boxed doubles; a boxed int throws. For example, 1.0 and
            // 1.0000002 give Hidden, while 1.0 and 1.1 give Visible.
            return System.Math.Abs(valueFromSource-(double)valueFromTarget)<diff?Visibility.Hidden:Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter works one way only, so a two-way binding throws here.
            throw new NotSupportedException();
        }
    }

    public class IntInSetToVisibilityConverter : BaseVisibilityConverter
    {
        public int[] TargetInteger { get; set; }

        protected override bool _Matches(object value)
        {
            // A null set matches every value.
            if (TargetInteger == null)
                return true;

            return TargetInteger.Contains((int)value);
        }
    }
}
