using System;
using System.Globalization;
using System.Windows.Forms;

using Autodesk.iLogic.Runtime.Resources;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// String-related math functions for iLogic
    /// </summary>
    public static class MathString
    {
        // Converts a decimal value to fractional format. The fractional denominator
        // will be rounded to the nearest 2^n, where 2^n <= 128.
        // The numberOfDecimals parameter specifies the number of decimals used in a worst-case scenario.
        public static string FormatAsFraction(double rVal, int numberOfDecimals)
        {
            bool isNegative = false;
            if (rVal < 0)
            {
                isNegative = true;
                rVal = -rVal;
            }

            double precisionAmount = 0.0000001;
            // Values within 1e-7 of a whole number print as that integer, e.g. 2.00000001 gives
            // "2".
            double rValRound = Math.Round(rVal);
            if (Math.Abs(rVal - rValRound) < precisionAmount)
            {
                // just an integer
                return FormatWithSign(isNegative, Convert.ToString(rValRound));
            }

            double rValWhole = Math.Floor(rVal);
            // Only the fractional part is searched for a fraction; the whole part is prefixed
            // afterwards.
            double rValRemain = rVal - rValWhole;

            string result;
            double denominator = 2.0;
            do
            {
                // Tries denominators 2, 4, ..., 128 and takes the first that makes the numerator
                // integral, so the fraction comes out reduced: 0.375 fails at 2 and 4 and gives
                // "3/8" at 8.
                double numerator = rValRemain * denominator;
                double numeratorRound = Math.Round(numerator);

                if (Math.Abs(numerator - numeratorRound) < precisionAmount)
                {
                    string s = Convert.ToString(rValWhole) + " ";
                    // A zero whole part is omitted so 0.5 prints "1/2" rather than "0 1/2".
                    if (rValWhole == 0)
                    {
                        s = string.Empty;
                    }
                    result = s + Convert.ToString(numeratorRound) + "/" + Convert.ToString(denominator);
                    return FormatWithSign(isNegative, result);
                }

                // The 128.001 bound keeps 128 in the loop despite floating point comparison.
                denominator *= 2;
            } while (denominator <= 128.001);

            // No fraction up to 1/128 matches, so the value falls back to a decimal rounded to
            // numberOfDecimals places.
            result = Convert.ToString(Math.Round(rVal, numberOfDecimals));
            return FormatWithSign(isNegative, result);
        }

        // Converts a decimal value to fractional format with 3 decimal values as default
        public static string FormatAsFraction(double rVal)
        {
            return FormatAsFraction(rVal, 3);
        }

        /// <summary>
        /// Rounds a real number to the nearest 2^n fraction, e.g., a half inch, consistent with ANSI and ISO drawing practices.
        /// </summary>
        /// <param name="rVal">The real number value being rounded</param>
        /// <param name="fractionFactor">0.5 to round to the nearest half inch,
        /// 0.25 to the nearest quarter inch, 0.125 for eighths, etc.
        /// Minimum value is 0.0078125 (0.5 / 2^7) for inches and centimeters. Maximum value is 0.5.</param>
        /// <param name="roundingMethod">The rounding method using RoundingMethod</param>
        /// <remarks>Note that the method does not check the units for appropriate values as would likely
        /// be desired if the model has metric units in a drawing with imperial units, or vice-versa.</remarks>
        /// <remarks>Rounding can be inconsistent based on floating point precision.
        /// https://docs.microsoft.com/en-us/dotnet/api/system.double
        /// </remarks>
        /// <returns>String with the results.</returns>
        public static string RoundToFraction(double rVal, double fractionFactor, RoundingMethod roundingMethod)
        {
            // Reduce to 7 decimal places, because some exceptionally small differences might otherwise
            // never round up, even though small in the last place (<1e-08).
            // Make sure fractionFactor is a valid 2^n fraction in the range [0.0078125, 0.5]
            double ff = Math.Round(fractionFactor, 7);
            // Only exact powers of two from 1/2 to 1/128 pass after rounding to 7 places; any
            // other factor throws.
            if (ff != 0.5 && ff != 0.25 && ff != 0.125 && ff != 0.0625 && ff != 0.03125 && ff != 0.015625 && ff != 0.0078125)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                    ExceptionMsgs.RoundToFractionInvalid, "RoundToFraction", fractionFactor));
            // Plain rounding goes to the kernel implementation unless the environment variable
            // selects the legacy path; RoundUp and RoundDown always use the legacy path.
            if (roundingMethod == RoundingMethod.Round && !MathStringKernelFractions.UseLegacyRoundToFraction)
            {
                return MathStringKernelFractions.RoundToFraction(rVal, ff);
            }
            else
            {
                double result = rVal;
                // Rounding to 7 places first stops values a hair below a step boundary from
                // flooring or ceiling to the wrong step.
                double roundedValue = Math.Round(rVal, 7);
                switch (roundingMethod)
                {
                    case RoundingMethod.Round:
                        // E.g. 1.3 with ff 0.25 gives 5.2, rounds to 5, and 5 * 0.25 = 1.25,
                        // formatted as "1 1/4".
                        result = Math.Round(roundedValue / ff) * ff;
                        break;
                    case RoundingMethod.RoundUp:
                        result = Math.Ceiling(roundedValue / ff) * ff;
                        break;
                    case RoundingMethod.RoundDown:
                        result = Math.Floor(roundedValue / ff) * ff;
                        break;
                }

                return FormatAsFraction(result);
            }
        }

        private static string FormatWithSign(bool isNegative, string number)
        {
            if (isNegative)
            {
                return "-" + number;
            }
            else
            {
                return number;
            }
        }

        // Converts string to a real number using the locale of the system
        public static double CDblAny(string numericString)
        {
            // Null or empty input yields 0 instead of a parse exception.
            if (string.IsNullOrEmpty(numericString))
            {
                return 0;
            }
            // Any comma makes the string parse as a French-format decimal, so "1,5" gives 1.5; a
            // string with both comma and period may fail to parse.
            if (numericString.IndexOf(',') >= 0)
            {
                return double.Parse(numericString, CultureInfo.GetCultureInfoByIetfLanguageTag("fr-FR"));
            }

            return double.Parse(numericString, CultureInfo.InvariantCulture.NumberFormat);
        }

    } // class
} // namespace
