/*
 * Parses interval text such as "[0, PI)" into a UIMRvecRange, so a string value can become a
 * range. The bracket at each end sets whether that bound is inclusive, and the two comma-separated
 * bounds are numbers or names from SpecificRangeDictionary. Empty or whitespace-only text gives
 * the default range [double.MinValue, double.MaxValue].
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Autodesk.UIModel
{
    public class UIMRvecRangeConverter : TypeConverter
    {
        public static readonly Char INCLUDE_RANGE_LEFT_CHAR  = '[';
        public static readonly Char INCLUDE_RANGE_RIGHT_CHAR = ']';
        public static readonly Char EXCLUDE_RANGE_LEFT_CHAR  = '(';
        public static readonly Char EXCLUDE_RANGE_RIGHT_CHAR = ')';

        public readonly Dictionary<string, double> SpecificRangeDictionary
            = new Dictionary<string, double>() { { "INT_MIN",     int.MinValue }, 
                                                 { "INT_MAX",     int.MaxValue },
                                                 { "DOUBLE_MIN",  double.MinValue },
                                                 { "DOUBLE_MAX",  double.MaxValue },
                                                 { "PI",          Math.PI        },
                                                 { "TWO_PI",      Math.PI*2      },
                                                 { "-TWO_PI",     -Math.PI*2     },
                                                 { "HALF_PI",     Math.PI/2      },
                                                 { "-HALF_PI",    -Math.PI/2     },
                                                 { "-PI",         -Math.PI       } 
                                               };


        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null)
            {
                s = s.Trim();

                UIMRvecRange newPropertyValue = new UIMRvecRange();
                if (!string.IsNullOrEmpty(s))
                {
                    // A first character that is neither '[' nor '(' leaves LowerInclude at its
                    // default of true; the last character is handled the same way for
                    // UpperInclude.
                    Char char1 = s.FirstOrDefault();
                    if (char1 == INCLUDE_RANGE_LEFT_CHAR)
                    {
                        newPropertyValue.LowerInclude = true;
                    }
                    else if (char1 == EXCLUDE_RANGE_LEFT_CHAR)
                    {
                        newPropertyValue.LowerInclude = false;
                    }

                    Char char2 = s.LastOrDefault();
                    if (char2 == INCLUDE_RANGE_RIGHT_CHAR)
                    {
                        newPropertyValue.UpperInclude = true;
                    }
                    else if (char2 == EXCLUDE_RANGE_RIGHT_CHAR)
                    {
                        newPropertyValue.UpperInclude = false;
                    }

                    // The two end characters are dropped and the rest split on commas; e.g. "[0,
                    // PI)" gives "0, PI", so LowerRange 0 with LowerInclude true and UpperRange
                    // Math.PI with UpperInclude false.
                    string strTmp  = s.Substring(1, s.Length - 2).Trim();
                    string[] split = strTmp.Split(',');

                    string lowerRange = split[0].Trim();
                    newPropertyValue.LowerRange = ConvertToDoubleValue(lowerRange, double.MinValue);

                    string upperRange = split[1].Trim();
                    newPropertyValue.UpperRange = ConvertToDoubleValue(upperRange, double.MaxValue);
                }
                return newPropertyValue;
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Resolves one bound: a dictionary name first, otherwise invariant-culture parsing, so
        /// "1.5" reads the same under any UI culture. Text that fails to parse as a number returns
        /// defaultValue, which is double.MinValue for the lower bound and double.MaxValue for the
        /// upper.
        /// </summary>
        private double ConvertToDoubleValue(string param, double defaultValue)
        {
            if (SpecificRangeDictionary.ContainsKey(param))
                return SpecificRangeDictionary[param];
            
            double dbValue = defaultValue;
            try
            {
                dbValue = Convert.ToDouble(param, CultureInfo.InvariantCulture);
            }
            catch(FormatException)
            {}

            return dbValue;
        }
    }
}
