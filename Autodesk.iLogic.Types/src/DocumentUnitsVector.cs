/*
 * Holds a 3D vector in the document's length units and gives its length, a copy, a normalization
 * in place and its cross product with another vector. Copy and CrossProduct make new vectors that
 * share this vector's server and units of measure, so their results stay in the same units.
 * DocumentUnitsMatrix.SetToRotation normalizes a copy of its axis, which leaves the caller's
 * vector unchanged.
 */
using System;
using Inventor;

namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// A vector whose components are in the document's length units.
    /// </summary>
    public class DocumentUnitsVector : DocumentUnits
    {
        public DocumentUnitsVector(InventorServerObject app, UnitsOfMeasure unitsOfMeasure, double x, double y, double z)
            : base(app, unitsOfMeasure)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public double Length
        {
            // The Euclidean norm: for (3, 4, 0) it is 5.
            get { return Math.Sqrt(X * X + Y * Y + Z * Z); }
        }

        public DocumentUnitsVector Copy()
        {
            return new DocumentUnitsVector(Application, UnitsOfMeasure, X, Y, Z);
        }

        /// <summary>
        /// Scales the vector to length 1; a zero vector stays as it is.
        /// </summary>
        public void Normalize()
        {
            double length = Length;
            // An exact comparison, so only the all-zero vector is skipped, which avoids dividing
            // by zero. A tiny nonzero vector is still scaled.
            if (length == 0.0)
                return;
            X /= length;
            Y /= length;
            Z /= length;
        }

        public DocumentUnitsVector CrossProduct(DocumentUnitsVector other)
        {
            // The right-handed cross product: (1, 0, 0) crossed with (0, 1, 0) gives (0, 0, 1).
            // The result is perpendicular to both vectors and is zero when they are parallel.
            return new DocumentUnitsVector(Application, UnitsOfMeasure,
                                           Y * other.Z - Z * other.Y,
                                           Z * other.X - X * other.Z,
                                           X * other.Y - Y * other.X);
        }
    }
}
