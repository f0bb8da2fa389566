/*
 * Holds an immutable surface colour plus a double-sided flag, and compares materials by value,
 * treating two colours as equal when each channel differs by less than 0.001.
 */
using Selmevex.Core.Framework.Utility.Math;
using System;

namespace SceneGraphRenderer
{
    public class Material
    {
        public readonly Color4f color;
        public readonly bool doubleSided = false;
        
        public Material(Color4f color, bool doubleSided)
        {
            this.color = color;
            this.doubleSided = doubleSided;
        }

        public override bool Equals(object obj)
        {
            // A null or non-Material argument makes the cast yield null, so the method returns
            // false.
            Material other = obj as Material;
            if (other == null) return false;
            // For example, red channels of 0.5 and 0.5005 differ by 0.0005, so they still match if
            // the other channels and doubleSided agree.
            return Math.Abs(color.R - other.color.R) < 0.001f &&
                Math.Abs(color.G - other.color.G) < 0.001f &&
                Math.Abs(color.B - other.color.B) < 0.001f &&
                Math.Abs(color.A - other.color.A) < 0.001f && 
                doubleSided == other.doubleSided;
        }

        public override int GetHashCode()
        {
            return color.R.GetHashCode() ^ color.G.GetHashCode() ^ color.B.GetHashCode() ^ color.A.GetHashCode();
        }
    }
}
