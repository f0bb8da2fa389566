/*
 * Describes one width rule for a row slot and converts it from and to a short text form. "-" keeps
 * the element's own width, "*" stretches, and any other text is a fixed width, given as a number
 * or a resource key. Parentheses around the text mark the entry virtual. ToString writes the same
 * form and keeps the resource key when one was used, so a parsed value prints back as its source
 * text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Autodesk.UIModel
{
    [TypeConverter(typeof(UIMCustomWidthInfoConverter))]
    public class CustomWidthInfo
    {
        public CustomWidthInfo()
        {
        }

        public override string ToString()
        {
            string ret = "";
            if (this.IsVirtual) ret += "(";

            ret += this.Type switch
            {
                WidthType.OriginalWidth => "-",
                WidthType.Stretch => "*",
                WidthType.CustomWidth => !string.IsNullOrEmpty(this.CustomWidthSource) ? this.CustomWidthSource : CustomWidth.ToString(),
                _ => "-"
            };
            if (this.IsVirtual) ret += ")";

            return ret;
        }

        public enum WidthType
        {
            OriginalWidth = 0,
            Stretch,
            CustomWidth,
        }
        public WidthType Type { get; set; }
        public double CustomWidth { get; set; }
        public string? CustomWidthSource { get; set; }
        public bool IsVirtual { get; set; }
    }

    class UIMCustomWidthInfoConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }
        public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
        {
            if (value is string str)
            {
                string text = str;
                CustomWidthInfo info = new CustomWidthInfo();
                info.IsVirtual = false;
                // Only one pair of outer parentheses is removed, so "(*)" becomes a virtual
                // Stretch entry.
                if (text.StartsWith("(") && text.EndsWith(")"))
                {
                    text = text.Substring(1, text.Length - 2);
                    info.IsVirtual = true;
                }

                if (text == "-")
                {
                    info.Type = CustomWidthInfo.WidthType.OriginalWidth;
                }
                else if (text == "*")
                {
                    info.Type = CustomWidthInfo.WidthType.Stretch;
                }
                else
                {
                    info.Type = CustomWidthInfo.WidthType.CustomWidth;
                    double width;
                    // TryParse here uses the culture passed in, or the current culture when none
                    // is given.
                    if (double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, culture ?? CultureInfo.CurrentCulture, out width))
                    {
                        info.CustomWidth = width;
                    }
                    else
                    {
                        // Text that is not a number is kept as a resource key and looked up in the
                        // application resources; the cast needs a double there.
                        info.CustomWidthSource = text;
                        info.CustomWidth = (double)System.Windows.Application.Current.TryFindResource(info.CustomWidthSource);
                    }

                }
                return info;
            }
            // Non-string input falls to the base converter.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
