using System;
using System.ComponentModel;
namespace Autodesk.UIModel
{
    /// <summary>
    /// Provide the type converter between uintegeral and Multi Flag Enum value
    /// </summary>
    public class MultiEnumValuesConverter<TEnum> : TypeConverter where TEnum : struct, IConvertible
    {
        /// <summary>
        /// Serves both as the seed value when names are combined and as the "absent" marker when
        /// flags are extracted.
        /// </summary>
        readonly TEnum _Default; // default value indicates invalid value
        /// <summary>
        /// Generic code cannot apply bitwise operators to TEnum, so the caller supplies the combine
        /// and extract operations.
        /// </summary>
        readonly Func<TEnum, TEnum, TEnum> _Combiner; // combine function
        readonly Func<TEnum, TEnum, TEnum> _Extractor; // extract function
        /// <summary>
        /// Constructor to initailzie the converter
        /// </summary>
        /// <param name="def"> default value indicates invalid value</param>
        /// <param name="combineOperator">combine function</param>
        /// <param name="extractOperator">extract function</param>
        public MultiEnumValuesConverter(TEnum def, Func<TEnum, TEnum, TEnum> combineOperator, Func<TEnum, TEnum, TEnum> extractOperator)
        {
            _Default = def;
            _Combiner = combineOperator;
            _Extractor = extractOperator;
        }
        /// <summary>
        /// Determine if this class can be used to convert from given type
        /// </summary>
        /// <param name="context">Type descriptor context</param>
        /// <param name="sourceType">type to convert</param>
        /// <returns>true, if can convert from given type</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        /// <summary>
        /// Determine if this class can be used to convert to given type
        /// </summary>
        /// <param name="context">Type descriptor context</param>
        /// <param name="destinationType">type to convert to</param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }
        /// <summary>
        /// Convert from string pattern to enum value
        /// each enum is joinned by '+' for example:
        /// "E1+E2+E3", it says E1,E2 and E3 should be combined together to get final return value.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // A null value throws here. Example: "Bold + Italic" becomes
            // Combiner(Combiner(_Default, Bold), Italic). An empty string returns null, not
            // _Default.
            var strValue = value.ToString();
            if (string.IsNullOrEmpty(strValue)) return null;
            string[] items = strValue.Split('+');
            if (items == null || items.Length == 0) return null;
            var res = _Default;
            foreach(var item in items)
            {
                // Names are matched case-insensitively after trimming. An empty segment, as in
                // "A++B", fails to parse, and the whole result is then _Default.
                var strItem = item.Trim();
                try { 
                    var em = _Default;
                    if (Enum.TryParse<TEnum>(strItem, true, out em))
                    {
                        res = _Combiner(res, em);
                    }
                    else
                    {
                        // we have a non-existing enum value, return _Default
                        return _Default;
                    }
                }
                catch
                {
                    // An exception in the combiner also yields _Default, never a partly combined
                    // value.
                    return _Default;
                }
            }
            return res;
        }
        /// <summary>
        /// converter from enum to string
        /// </summary>
        /// <param name="context">type desciptor context</param>
        /// <param name="culture"></param>
        /// <param name="value">enum value</param>
        /// <param name="destinationType">should be string: typeof(string)</param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Each declared enum value is tested with the extractor. A result equal to _Default
            // counts as absent. Names follow Enum.GetValues order, which sorts by underlying
            // value, so "C+A" converts back as "A+C".
            if (destinationType != typeof(string)) { return base.ConvertTo(context, culture, value, destinationType); }
            string res = "";
            try { 
                foreach(var v in Enum.GetValues(typeof(TEnum)))
                {
                    TEnum temp = _Extractor((TEnum)value, (TEnum)v);
                    if (_Default.Equals(temp)) continue; // invalid value, no need to save it
                    string ev = Enum.GetName(typeof(TEnum), v);
                    res += ev + '+';
                }
                // Removes the trailing separator. If no flag matched, the result is "".
                res = res.Trim('+');
                return res;
            }
            catch {
                // Any failure, such as a value that is not a TEnum, gives "" and no exception.
                return "";
            }
        }
    }
}
