/*
 * Holds a 4x4 matrix of doubles copied from a list in row order, with each entry exposed read-only
 * as Mrc (row r, column c).
 */
using System.Collections.Generic;

namespace Selmevex.Core.Framework.Utility.Math
{
    public class Matrix4x4
    {
        private readonly double[] m = new double[16];

        /// <summary>
        /// Takes 16 values in row order: M11, M12, M13, M14, M21, ... M44.
        /// </summary>
        public Matrix4x4(List<double> values)
        {
            // Copies only the first 16 values and ignores any after them; a list with fewer than
            // 16 throws ArgumentException. Later changes to the list do not reach the matrix.
            values.CopyTo(0, m, 0, 16);
        }

        public double M11 => m[0];
        public double M12 => m[1];
        public double M13 => m[2];
        public double M14 => m[3];
        public double M21 => m[4];
        public double M22 => m[5];
        public double M23 => m[6];
        public double M24 => m[7];
        public double M31 => m[8];
        public double M32 => m[9];
        public double M33 => m[10];
        public double M34 => m[11];
        /// <summary>
        /// The entry index is (row − 1) × 4 + (column − 1): row 4, column 1 gives 12.
        /// </summary>
        public double M41 => m[12];
        public double M42 => m[13];
        public double M43 => m[14];
        public double M44 => m[15];
    }
}
