/*
 * An immutable triple of doubles, fixed at construction; the parameterless constructor leaves X, Y
 * and Z at zero.
 */
namespace Selmevex.Core.Framework.Utility.Math
{
    public class Vector3d
    {
        /// <summary>
        /// The zero vector.
        /// </summary>
        public Vector3d()
        {
        }

        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }
}
