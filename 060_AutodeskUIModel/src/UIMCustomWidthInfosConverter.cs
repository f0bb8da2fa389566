using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Reads a row's CustomWidths from one string: the entries' short codes (see
    /// CustomWidthInfo.ToString) separated by commas or spaces, e.g. "- * (*) 120".
    /// </summary>
    class UIMCustomWidthInfosConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string str)
            {
                var itemConverter = new UIMCustomWidthInfoConverter();
                var infos = new List<CustomWidthInfo>();
                foreach (string text in str.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    infos.Add((CustomWidthInfo)itemConverter.ConvertFrom(context, culture, text));
                }
                return infos;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
