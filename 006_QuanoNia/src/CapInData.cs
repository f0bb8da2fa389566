using System.Collections.Generic;
using Selmevex.Core.Framework.Utility.Math;

namespace QuanoNia
{
    /// <summary>
    /// The outlines of a section cap, each a list of points, the first repeated as the last.
    /// </summary>
    internal class CapInData
    {
        public List<List<Vector3d>> polygons = new List<List<Vector3d>>();
    }
}
