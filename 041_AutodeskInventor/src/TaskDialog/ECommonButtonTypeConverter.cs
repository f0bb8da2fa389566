using System.ComponentModel;
using System.Globalization;

namespace Autodesk.Inventor.TaskDialog
{
    /// <summary>
    /// Reads a set of common buttons written as names joined by '|', ',' or spaces, e.g.
    /// "OK|CANCEL" or "Yes No", ignoring case; writes it back joined by '|'.
    /// </summary>
    public class ECommonButtonTypeConverter : EnumConverter
    {
        public ECommonButtonTypeConverter() : base(typeof(ECommonButton))
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            ECommonButton buttons = ECommonButton.NONE;
            foreach (var name in text.Split(new[] { '|', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                buttons |= (ECommonButton)Enum.Parse(typeof(ECommonButton), name, true);
            }
            return buttons;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is ECommonButton)
            {
                return ((ECommonButton)value).ToString().Replace(", ", "|");
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
