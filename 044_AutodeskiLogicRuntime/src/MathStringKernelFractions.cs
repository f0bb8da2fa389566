using System;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// Implementation of precise, round-to-nearest drawing/kernel fractions. This method is supposed to improve on
    /// and replace the very old legacy implementation,
    /// which uses question marks to terminate the loop, a VB6 relic.
    /// </summary>
    internal static class MathStringKernelFractions
    {
        /// <summary>
        /// Tolerance below which values and remainders are treated as zero, and which a quantum
        /// must match its power of two within.
        /// </summary>
        internal const double EssentiallyZero = 1.0e-08;
        private const string LegacyRoundToFractionEnvironmentVariable = "iLogicLegacyRoundToFraction";

        /// <summary>
        /// Gets a value indicating whether the legacy implementation of
        /// <see cref="MathStringKernelFractions.RoundToFraction(double, double)"/> should be used instead.
        /// </summary>
        /// <remarks>
        /// The value of this property is determined by the value of the
        /// <c>iLogicLegacyRoundToFraction</c> environment variable.
        /// If the environment variable starts with <c>1</c> or <c>T</c>, this property will return
        /// <see langword="true"/>. Otherwise, including when the environment variable does not exist,
        /// it will return <see langword="false"/>.
        /// </remarks>
        internal static bool UseLegacyRoundToFraction { get { return _useLegacyRoundToFraction.Value; } }

        /// <summary>
        /// Read once, on first use, so changing the environment variable later in the process has
        /// no effect.
        /// </summary>
        private static readonly Lazy<bool> _useLegacyRoundToFraction =
            new Lazy<bool>(ReadLegacyRoundToFractionEnvironmentVariable);

        private static bool ReadLegacyRoundToFractionEnvironmentVariable()
        {
            string envvar = Environment.GetEnvironmentVariable(LegacyRoundToFractionEnvironmentVariable);
            if (string.IsNullOrEmpty(envvar))
            {
                return false;
            }
            // "1" matches case-sensitively and "T" case-insensitively, so "true", "True" and "1"
            // all enable the legacy path.
            return envvar.StartsWith("1", StringComparison.Ordinal) || envvar.StartsWith("T", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Rounds a real number to the nearest 2^n fraction, e.g., a half inch, consistent with ANSI and ISO drawing practices.
        /// </summary>
        /// <param name="rVal">The real number value being rounded</param>
        /// <param name="quantum">The auantum used for rounding. Copying the iLogic API documemntation:
        /// 0.5 to round to the nearest half inch,
        /// 0.25 to the nearest quarter inch, 0.125 for eighths, etc.
        /// Minimum value is 0.0078125 (0.5 / 2^7) for inches and centimeters. Maximum value is 0.5.</param>
        internal static string RoundToFraction(double rVal, double quantum)
        {
            // Calculate the index from the value...log2(-...)
            // 0.5 = 2^-1, 0.25 = 2^-2, ... 0.008 = 2^-7
            // we limit index to -7
            int index = GetFractionIndex(quantum);
            // GetFractionIndex returns -1 for every rejected quantum.
            if (index < 0)
                throw new ArgumentException(string.Format("Invalid quantum: {0}", quantum));

            long wholePart, numberPart, denomPart;
            GetRoundedParts(rVal, index, out wholePart, out numberPart, out denomPart);

            // The original signed rVal is passed so the sign can be restored, since the parts come
            // from its absolute value.
            return FormatFractionalString(rVal, wholePart, numberPart, denomPart);
        } // RoundToFraction()

        /// <summary>
        /// Determines the index for RoundToFraction, where 0.5 is at index 1, 0.25 at index 2 and 0.0078125 (minimum LED scale factor) at index 7.
        /// </summary>
        /// <param name="quantum">The rounding quantum,
        /// e.g., 0.5 to round to the nearest half inch, 0.25 to the nearest quarter inch, 0.125 for eighths, etc.</param>
        /// <returns>The index integer for how many halves are in the quantum, e.g., 0.5 returns 1, 0.25 returns 2, etc.</returns>
        internal static int GetFractionIndex(double quantum)
        {
            // Handle common factors
            if (quantum <= 0.0)
                return -1;
            // log2(1/quantum) gives the power: 0.125 gives log2(8) = 3.
            int index = (int)Math.Round(Math.Log(1.0 / quantum, 2));  // .5 = 2^-1, 0.25 = 2^-2, ...
            if (index < 1 || index > 7) // limit to this range
                return -1;
            // Rejects quanta that round to a valid index but are not an exact power of two, such
            // as 0.3 rounding to index 2.
            if (Math.Abs(quantum - Math.Pow(2, -index)) >= EssentiallyZero)
                return -1;

            return index;
        }

        /// <summary>
        /// Gets the three values for the whole number, numerator, and denominator.
        /// For example, for index = 2, while rVal varies, denom is always 4.
        /// The parts are computed from the absolute value of rVal.
        /// Result is rounded up to unit fraction, i.e. 0.49 -> (0, 1, 2).
        /// </summary>
        /// <param name="rVal"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private static void GetRoundedParts(double rVal, int index, out long whole, out long numer, out long denom)
        {
            // Calculate denomimator
            denom = (long)Math.Pow(2.0, index);  // rVal = 0.496 or 0.505 would trigger the round up anyway. 

            var rAbsValue = Math.Abs(rVal);
            // Near-zero input gives zero parts, which format as "0".
            if (rAbsValue < EssentiallyZero)
            {
                whole = 0;
                numer = 0;
                return;
            }

            // get whole number and remainder
            whole = (long)Math.Floor(rAbsValue);
            // Must stay in [0, 1), so the scaled remainder is below denom.
            var remain = rAbsValue - whole; // remainder
            numer = RoundRemainderNumerator(remain, index);

            // Upround to next unit fraction whenever reaching at least next integer
            if (numer == denom)
            {
                whole = whole + 1;
                numer = 0;
            }
        } // GetRoundedParts()

        private static long RoundRemainderNumerator(double remain, int index)
        {
            // Handle essentially zero case
            if (Math.Abs(remain) < EssentiallyZero)
                return 0;

            // Calc scaled value and its integer equivalent
            var scaled = remain * Math.Pow(2.0, index);
            // Floor gives the lower candidate, and the bias below decides whether to step up.
            var numer = (long)Math.Floor(scaled);

            // Improve rounding behavior by adjusting the rounding precision using an extra index to improve confidence.
            // This avoids floating point round-to-even issues in RoundRemainderNumerator() by adding a bias 
            // in the direction of the underlying, imprecise digits.

            var confidenceIndex = Math.Max(index + 1, 8);
            var bias = 1.0 / Math.Pow(2.0, confidenceIndex);

            var anticipation = 2.0 * (scaled - numer);
            var rounding = anticipation + bias;

            if (rounding >= 1.0)
                numer++;

            // Prevent exceeding the theoretically possible maximum value
            return Math.Min(numer, (long)Math.Pow(2.0, index));
        }

        private static void ReduceFraction(ref long numer, ref long denom)
        {
            // Reduce to correct digits if possible
            // Unit fractions must be kept at denomator factors 2^1 ... 2^7
            while (numer % 2 == 0 && denom > 1)
            {
                numer = numer / 2;
                denom = denom / 2;
            }
        }

        private static string FormatFractionalString(double rVal, long whole, long numer, long denom)
        {
            // This check runs first so rounding a small negative value to zero gives "0" and never
            // "-0".
            if (whole == 0 && numer == 0)
            {
                return "0";
            }

            // The sign is taken from the unrounded input.
            string result = rVal < 0 ? "-" : string.Empty;
            if (whole > 0)
            {
                result += Convert.ToString(whole, System.Globalization.CultureInfo.InvariantCulture);
            }

            if (numer > 0)
            {
                ReduceFraction(ref numer, ref denom);
                if (whole > 0)
                {
                    result += " "; // add space between integer and numerator
                }
                result += Convert.ToString(numer, System.Globalization.CultureInfo.InvariantCulture);
                result += "/";
                result += Convert.ToString(denom, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                if (whole == 0)
                {
                    // Unreachable after the earlier zero check, but it keeps the output non-empty
                    // whenever both parts are zero.
                    result += "0";
                }
            }

            return result;
        }

    } // class
} // namespace
