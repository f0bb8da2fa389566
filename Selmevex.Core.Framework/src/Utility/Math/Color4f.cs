/*
 * Stores a colour as four float channels and converts to and from System.Drawing.Color by scaling
 * bytes 0–255 to 0–1 and back.
 */
using System.Drawing;

namespace Selmevex.Core.Framework.Utility.Math
{
    /// <summary>
    /// A colour as four float channels from 0 to 1; alpha is 1 (opaque) unless given.
    /// </summary>
    public class Color4f
    {
        public Color4f(double r, double g, double b, double a = 1.0)
        {
            R = (float)r;
            G = (float)g;
            B = (float)b;
            A = (float)a;
        }

        public Color4f(Color color)
            : this(color.R / 255.0, color.G / 255.0, color.B / 255.0, color.A / 255.0)
        {
        }

        public float R { get; }
        public float G { get; }
        public float B { get; }
        public float A { get; }

        public Color ToDotNet => Color.FromArgb(ToByte(A), ToByte(R), ToByte(G), ToByte(B));

        private static int ToByte(float channel)
        {
            // Rounds to nearest: 0.5 gives 127.5 + 0.5 = 128. Channels must stay in 0..1; a value
            // above 1 gives more than 255, which Color.FromArgb rejects.
            return (int)(channel * 255 + 0.5f);
        }
    }
}
