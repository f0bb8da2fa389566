/*
 * XAML value converter that maps a line's ECodeLineType to whatever object the markup configured
 * for it, such as a brush or icon; the ContentProperty attribute lets items be declared as child
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace Autodesk.Inventor.UiaIDE
{
    internal class CodeLineTypeConverterItem
    {
        public ECodeLineType Type { get; set; }
        public object Value { get; set; }
    }


    [ContentProperty("Items")]
    internal class CodeLineTypeConverter : IValueConverter
    {
        public object Default { get; set; }

        public List<CodeLineTypeConverterItem> Items { get; } = new List<CodeLineTypeConverterItem>();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be an ECodeLineType; anything else throws on this cast.
            ECodeLineType type = (ECodeLineType)value;

            // If a type is listed twice, the first item wins; an unlisted type yields Default,
            // which is null when unset.
            var item = Items.FirstOrDefault(x => x.Type == type);
            if (item == null)
            {
                return Default;
            }

            return item.Value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
