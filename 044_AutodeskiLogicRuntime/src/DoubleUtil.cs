using System;
using System.Globalization;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// Comparison and formatting of doubles as rule code sees them.
    /// </summary>
    public static class DoubleUtil
    {
        /// <summary>
        /// The relative tolerance of DoublesAreEqual.
        /// </summary>
        public const double Tolerance = 1e-9;

        public static bool DoublesAreEqual(double a, double b)
        {
            if (a == b)
                return true;
            return Math.Abs(a - b) <= Tolerance * Math.Max(1.0, Math.Max(Math.Abs(a), Math.Abs(b)));
        }

        /// <summary>
        /// The invariant text of the value with at most 15 significant digits, as .NET 4 printed
        /// doubles: 0.1 + 0.2 gives "0.3", not "0.30000000000000004".
        /// </summary>
        public static string ToStringNET4(double value)
        {
            return value.ToString("G15", CultureInfo.InvariantCulture);
        }
    }
}
