/*
 * An immutable pair of doubles; X and Y are fixed at construction.
 */
namespace Selmevex.Core.Framework.Utility.Math
{
    public class Vector2d
    {
        public Vector2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }
}
