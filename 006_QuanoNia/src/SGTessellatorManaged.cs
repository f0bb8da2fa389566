/*
 * Finds the x-y bounding box of every point in a CapInData's polygons, next to rotation fields and
 * an empty constructor.
 */
using System;
using System.Collections.Generic;
using Selmevex.Core.Framework;
using Selmevex.Core.Framework.Utility.Math;

namespace QuanoNia
{

    public class SGTessellatorManaged
    {
        /// <summary>
        /// Writes into the two Coord2d objects passed in rather than returning values, and ignores
        /// Z. If there are no points, min stays at Double.MaxValue and max at Double.MinValue, so
        /// min ends above max.
        /// </summary>
        void dataMinMax(CapInData capInData, Coord2d min, Coord2d max)
        {
            min.x = Double.MaxValue;
            min.y = Double.MaxValue;
            max.x = Double.MinValue;
            max.y = Double.MinValue;

            for (int j = 0; j < capInData.polygons.Count; j++)
            {
                List<Vector3d> polygon = capInData.polygons[j];
                for (int i = 0; i < polygon.Count; i++)
                {
                    Double x = polygon[i].X;
                    Double y = polygon[i].Y;
                    if (x < min.x)
                    {
                        min.x = x;
                    }
                    if (y < min.y)
                    {
                        min.y = y;
                    }
                    if (x > max.x)
                    {
                        max.x = x;
                    }
                    if (y > max.y)
                    {
                        max.y = y;
                    }
                }
            }
        }

        double rotationVecX;
        double rotationVecY;
        double rotationVecZ;
        double theta;
        double saveZ;

        public SGTessellatorManaged()
        {
        }

    }
}
