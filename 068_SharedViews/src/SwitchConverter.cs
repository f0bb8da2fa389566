using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace SharedViews
{
    /// <summary>
    /// Converter allow the user to define a series of case ( input --> output ) and a default input.
    /// </summary>
    [ContentProperty("Cases")]
    class SwitchConverter : DependencyObject, IValueConverter
    {

        private List<SwitchCase> cases;
        public SwitchConverter()
        {
            cases = new List<SwitchCase>();
        }
        /// <summary>
        /// Child elements written inside the converter in XAML are added to this list through
        /// ContentProperty.
        /// </summary>
        public List<SwitchCase> Cases
        {
            get { return cases; }
        }
        /// <summary>
        /// Returned when no case matches. It is null when unset.
        /// </summary>
        public object DefaultValue
        {
            get { return GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }
        /// <summary>
        /// The first case whose In equals the value wins. object.Equals also compares types, so a
        /// bound int 1 does not match an In given as the XAML text "1".
        /// </summary>
        public object Convert(object o, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Search for a case for this object
            foreach (SwitchCase conv in this.Cases)
            {
                if (object.Equals(conv.In, o))
                {
                    return conv.Out;
                }
            }
            // Not found return default value
            return this.DefaultValue;
        }

        public object ConvertBack(object o, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only. Any binding that writes back will throw.
            throw new NotSupportedException();
        }
        // Using a DependencyProperty as the backing store for DefaultValue.  This enables animation, styling, binding, etc...
        private static readonly DependencyProperty DefaultValueProperty =
            DependencyProperty.Register("DefaultValue", typeof(object), typeof(SwitchConverter));
    }

    class SwitchCase : DependencyObject
    {
        public SwitchCase() { }

        /// <summary>
        /// Typed as object, so a value set as a XAML attribute arrives as a string.
        /// </summary>
        public object In
        {
            get { return GetValue(InProperty); }
            set { SetValue(InProperty, value); }
        }
        public object Out
        {
            get { return GetValue(OutProperty); }
            set { SetValue(OutProperty, value); }
        }
        // Using a DependencyProperty as the backing store for In.  This enables animation, styling, binding, etc...
        private static readonly DependencyProperty InProperty =
            DependencyProperty.Register("In", typeof(object), typeof(SwitchCase));

        // Using a DependencyProperty as the backing store for Out.  This enables animation, styling, binding, etc...
        private static readonly DependencyProperty OutProperty =
            DependencyProperty.Register("Out", typeof(object), typeof(SwitchCase));

    }
}
