/*
 * Converts a UiaCaseSetting to and from text of integer-valued "name=value" pairs joined by ';',
 * reading and writing numbers with the invariant culture. Any other source or destination type
 * goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Autodesk.Inventor.UiaModel.converter
{
    /// <summary>
    /// Reads and writes a UiaCaseSetting as one attribute value: "name=value;name=value".
    /// </summary>
    public class UiaCaseSettingTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string text))
            {
                return base.ConvertFrom(context, culture, value);
            }

            var setting = new UiaCaseSetting();
            // Empty pieces are skipped, so "a=1;;b=2;" gives a=1 and b=2, and an empty string
            // gives an empty setting.
            foreach (var item in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equal = item.IndexOf('=');
                // -1 (no '=') and 0 (an empty name, as in "=5") throw. " =5" passes here, and its
                // name trims to empty.
                if (equal <= 0)
                {
                    throw new FormatException("Bad case setting: " + item);
                }
                // Only the first '=' splits, so "a=1=2" fails in int.Parse. Spaces around the
                // number are allowed, so "a = 7" gives a=7.
                setting[item.Substring(0, equal).Trim()] = int.Parse(item.Substring(equal + 1), CultureInfo.InvariantCulture);
            }
            return setting;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is UiaCaseSetting setting)
            {
                // Writing with the invariant culture lets ConvertFrom read the values back. An
                // empty setting gives an empty string.
                return string.Join(";", setting.Select(x => x.Key + "=" + x.Value.ToString(CultureInfo.InvariantCulture)));
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
