/*
 * Builds a triangle mesh for a flat cap by splitting a rectangle into four quadrants, recursively,
 * as a quadtree. getCapOutData drives the work. addConstraint chops the polygon data into each
 * quadrant, tessellates it and keeps splitting while any triangle is too thin. It records every
 * leaf vertex that lies on a leaf side in one shared TransitionInfo. addTransitions then rebuilds
 * each leaf's triangles to include vertices recorded by other leaves along its sides, a refinement
 * loop re-splits leaves whose rebuilt triangles are still thin, and appendCapOutData gathers all
 * leaf triangles, with the static refineAll flag carrying the result of each refinement pass back
 * to the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selmevex.Core.Framework;
using Selmevex.Core.Framework.Utility.Math;

namespace QuanoNia
{
    /// <summary>
    /// A node covers the rectangle min..max. After a split it owns four child nodes and isLeaf is
    /// false. A leaf instead keeps its chopped polygon data and two triangle sets.
    /// </summary>
    class Constraint
    {
        /// <summary>
        /// True only for nodes whose triangles are output. The parent sets it when it stops
        /// splitting, and a refinement pass clears it again when it re-splits the node.
        /// </summary>
        public Boolean isLeaf;

        //map bounds of constraint
        public Coord2d min;
        public Coord2d max;

        //constraints once split
        public Constraint constraintBottomLeft;
        /// <summary>
        /// Null until addConstraint splits this node. All four are created in the same call, so a
        /// non-leaf reached by the recursion has all four.
        /// </summary>
        public Constraint constraintBottomRight;
        public Constraint constraintTopLeft;
        public Constraint constraintTopRight;

        //leaf data when constraint hasn't been split
        public PolygonData polygonDataLeaf;
        /// <summary>
        /// capOutDataLeaf holds the quadrant's own tessellation without triangles of zero or
        /// negative area. capOutDataLeafWithTransitions is rebuilt from it by every addTransitions
        /// pass, and it is what gets output and what the refinement test checks.
        /// </summary>
        public CapOutData capOutDataLeaf;
        public CapOutData capOutDataLeafWithTransitions;

        /// <summary>
        /// Static, so every Constraint shares it. A leaf that gets re-split during a refinement
        /// pass sets it, which tells getCapOutData that another pass is needed.
        /// </summary>
        static Boolean refineAll;

        //instance methods
        public Constraint(Coord2d min, Coord2d max)
        {
            // A new node starts as a non-leaf with no children. The parent fills polygonDataLeaf
            // and decides isLeaf after tessellating.
            isLeaf = false;
            capOutDataLeaf = null;

            this.min = min;
            this.max = max;
            constraintBottomLeft = null;
            constraintBottomRight = null;
            constraintTopLeft = null;
            constraintTopRight = null;
        }

        /// <summary>
        /// Shoelace formula on x and y only, with z ignored. The result is positive for
        /// counter-clockwise order: (0,0),(1,0),(0,1) gives 0.5, and swapping the last two points
        /// gives -0.5.
        /// </summary>
        static Double signedArea(Vector3d c1, Vector3d c2, Vector3d c3) {
            return (c1.X * (c2.Y - c3.Y) + c2.X * (c3.Y - c1.Y) + c3.X * (c1.Y - c2.Y)) * 0.5;
        }

        /// <summary>
        /// Runs on a fresh node whose min and max give the rectangle to divide. That node is always
        /// split at least once, because depth 1 with doRefine false goes straight to the quadrant
        /// chop.
        /// </summary>
        public CapOutData getCapOutData(CapInData capInData)
        {
            TransitionInfo transitionInfo = new TransitionInfo();
            PolygonData polygonData = new PolygonData();
            polygonData.addCapInData(capInData);
            addConstraint(polygonData, transitionInfo, 1, false);
            // Transitions are sorted before addTransitions queries them. This
            // sort-then-addTransitions pair repeats after every pass that may add entries.
            transitionInfo.sort();
            // Must run before the refinement loop, because the refine test reads
            // capOutDataLeafWithTransitions and only addTransitions creates it.
            addTransitions(transitionInfo);

            Int32 currentCount = 0;
            // Setting the flag just before testing it makes the loop always run. Each pass clears
            // the flag and stops unless some leaf was re-split, with at most 15 passes.
            Constraint.refineAll = true;
            if (Constraint.refineAll)
            {
                while (currentCount < 15)
                {
                    currentCount++;
                    Constraint.refineAll = false;
                    // The refine pass walks down to the leaves. New leaves add their side vertices
                    // to the same TransitionInfo, which this code never clears.
                    addConstraint(polygonData, transitionInfo, 1, true);
                    transitionInfo.sort();
                    addTransitions(transitionInfo);
                    if (!Constraint.refineAll)
                    {
                        break;
                    }
                }
            }

            // The output takes its plane normal from the input.
            CapOutData capOutData = new CapOutData(capInData.planeNormal);
            appendCapOutData(capOutData);
            return capOutData;
        }

        /// <summary>
        /// Splits this node into four quadrants of polygonData. depth counts levels from 1 at the
        /// first call. With doRefine false it always splits. With doRefine true it only descends to
        /// the leaves and re-splits those that fail the thinness test. The MarshalAs attribute only
        /// affects interop marshaling, not these managed calls.
        /// </summary>
        void addConstraint(PolygonData polygonData, TransitionInfo transitionInfo, int depth,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool doRefine)
        {
            Boolean refineChildren = false;
            if (doRefine)
            {
                if (isLeaf)
                {
                    // A leaf whose transition-rebuilt triangles all pass is left alone. Otherwise
                    // it stops being a leaf and raises the static flag. refineChildren then makes
                    // each new quadrant split once more instead of being tessellated, so the leaf
                    // is divided two levels at once.
                    if (noLongSkinnyTriangles(capOutDataLeafWithTransitions))
                    {
                        return;
                    }
                    refineChildren = true;
                    Constraint.refineAll = true;
                    isLeaf = false;
                    // flow fall through to chop the constraint
                }
                else if (depth <= 13)
                {
                    // Each child descends with its own stored polygonDataLeaf. A non-leaf deeper
                    // than 13 skips this branch and is split again from the polygonData passed in.
                    constraintBottomLeft.addConstraint(constraintBottomLeft.polygonDataLeaf, transitionInfo, depth + 1, doRefine);
                    constraintBottomRight.addConstraint(constraintBottomRight.polygonDataLeaf, transitionInfo, depth + 1, doRefine);
                    constraintTopLeft.addConstraint(constraintTopLeft.polygonDataLeaf, transitionInfo, depth + 1, doRefine);
                    constraintTopRight.addConstraint(constraintTopRight.polygonDataLeaf, transitionInfo, depth + 1, doRefine);
                    return;
                }
            }

            var left = min.x;
            var bottom = min.y;
            var right = max.x;
            var top = max.y;

            // For example, min (0,0) and max (4,2) give midX 2 and midY 1. Bottom-left is then
            // (0,0)-(2,1) and top-right is (2,1)-(4,2). Width halves at each level, so quadrants
            // made in the call with depth d are 1/2^d of the starting width.
            var midX = (right + left) * 0.5;
            var midY = (top + bottom) * 0.5;

            Coord2d cornerLL = new Coord2d(left, bottom);
            Coord2d cornerUR = new Coord2d(midX, midY);

            //bottom chop
            constraintBottomLeft = new Constraint(cornerLL, cornerUR);
            // Two chops cut the parent region down to this quadrant: first along the horizontal
            // midline y = midY, then along the vertical midline x = midX. Only the two inner sides
            // are cut here. Each quadrant passes the midline points in its own order with its own
            // ChopType, so the four blocks must be changed together.
            Coord2d lowerLeft = new Coord2d(cornerLL.x, cornerUR.y);
            Coord2d upperRight = new Coord2d(cornerUR.x, cornerUR.y);
            PolygonData polyDataInterim = new PolygonData();
            polyDataInterim.chopPolygonData(polygonData, lowerLeft, upperRight, ChopType.LeftChop);

            //LRTB chop
            Coord2d p1 = new Coord2d(cornerUR.x, cornerUR.y);
            Coord2d p2 = new Coord2d(cornerUR.x, cornerLL.y);
            constraintBottomLeft.polygonDataLeaf = new PolygonData();
            constraintBottomLeft.polygonDataLeaf.chopPolygonData(polyDataInterim, p1, p2, ChopType.BottomChop);
            // During a refinement split the quadrant is split again at once, without being
            // tessellated first.
            if (refineChildren)
            {
                constraintBottomLeft.addConstraint(constraintBottomLeft.polygonDataLeaf, transitionInfo, depth + 1, false);
            }
            else
            {
                // Tessellate, drop triangles without positive area, then split further while any
                // triangle is too thin. An empty tessellation counts as passing and becomes a leaf
                // at once.
                constraintBottomLeft.capOutDataLeaf = constraintBottomLeft.polygonDataLeaf.tessellate();

                // tessellation creates lots of triangles with zero area so we should just get rid of them as soon as possible
                constraintBottomLeft.capOutDataLeaf = removeTrianglesWithZeroArea(constraintBottomLeft.capOutDataLeaf);

                // Recursion passes depth + 1, so splitting stops in the call with depth 13, where
                // quadrants are 1/8192 of the starting width. Thin triangles at that level are
                // kept as they are.
                Boolean makeLeaf = noLongSkinnyTriangles(constraintBottomLeft.capOutDataLeaf);
                if (depth < 13 && !makeLeaf) // Note that max depth usually indicates and error in refining the curve due to some near duplicate point.
                {
                    constraintBottomLeft.addConstraint(constraintBottomLeft.polygonDataLeaf, transitionInfo, depth + 1, false);
                }
                else
                {
                    constraintBottomLeft.isLeaf = true;
                    // Recorded against the quadrant's own bounds, so only vertices lying on its
                    // four sides are added.
                    addTransitionInfo(constraintBottomLeft.capOutDataLeaf, cornerLL.x, cornerUR.x, cornerLL.y, cornerUR.y, transitionInfo);
                }
            }



            // Bottom-right quadrant spans midX..right and bottom..midY and follows the same steps
            // as bottom-left.
            cornerLL = new Coord2d(midX, bottom);
            cornerUR = new Coord2d(right, midY);
            constraintBottomRight = new Constraint(cornerLL, cornerUR);
            lowerLeft = new Coord2d(cornerLL.x, cornerUR.y);
            upperRight = new Coord2d(cornerUR.x, cornerUR.y);
            PolygonData polyDataInterim1 = new PolygonData();
            polyDataInterim1.chopPolygonData(polygonData, lowerLeft, upperRight, ChopType.RightChop);

            //LRTB chop
            p1 = new Coord2d(cornerLL.x, cornerUR.y);
            p2 = new Coord2d(cornerLL.x, cornerLL.y);
            constraintBottomRight.polygonDataLeaf = new PolygonData();
            constraintBottomRight.polygonDataLeaf.chopPolygonData(polyDataInterim1, p2, p1, ChopType.BottomChop);
            if (refineChildren)
            {
                constraintBottomRight.addConstraint(constraintBottomRight.polygonDataLeaf, transitionInfo, depth + 1, false);
            }
            else
            {
                constraintBottomRight.capOutDataLeaf = constraintBottomRight.polygonDataLeaf.tessellate();

                // tessellation creates lots of triangles with zero area so we should just get rid of them as soon as possible
                constraintBottomRight.capOutDataLeaf = removeTrianglesWithZeroArea(constraintBottomRight.capOutDataLeaf);

                Boolean makeLeaf = noLongSkinnyTriangles(constraintBottomRight.capOutDataLeaf);
                if (depth < 13 && !makeLeaf) // Note that max depth usually indicates and error in refining the curve due to some near duplicate point.
                {
                    constraintBottomRight.addConstraint(constraintBottomRight.polygonDataLeaf, transitionInfo, depth + 1, false);
                }
                else
                {
                    constraintBottomRight.isLeaf = true;
                    addTransitionInfo(constraintBottomRight.capOutDataLeaf, cornerLL.x, cornerUR.x, cornerLL.y, cornerUR.y, transitionInfo);
                }
            }



            // Top-left quadrant spans left..midX and midY..top.
            cornerLL = new Coord2d(left, midY);
            cornerUR = new Coord2d(midX, top);
            constraintTopLeft = new Constraint(cornerLL, cornerUR);
            lowerLeft = new Coord2d(cornerLL.x, cornerLL.y);
            upperRight = new Coord2d(cornerUR.x, cornerLL.y);
            PolygonData polyDataInterim2 = new PolygonData();
            polyDataInterim2.chopPolygonData(polygonData, upperRight, lowerLeft, ChopType.LeftChop);

            //LRTB chop
            p1 = new Coord2d(cornerUR.x, cornerUR.y);
            p2 = new Coord2d(cornerUR.x, cornerLL.y);
            constraintTopLeft.polygonDataLeaf = new PolygonData();
            constraintTopLeft.polygonDataLeaf.chopPolygonData(polyDataInterim2, p1, p2, ChopType.TopChop);
            if (refineChildren)
            {
                constraintTopLeft.addConstraint(constraintTopLeft.polygonDataLeaf, transitionInfo, depth + 1, false);
            }
            else
            {
                constraintTopLeft.capOutDataLeaf = constraintTopLeft.polygonDataLeaf.tessellate();

                // tessellation creates lots of triangles with zero area so we should just get rid of them as soon as possible
                constraintTopLeft.capOutDataLeaf = removeTrianglesWithZeroArea(constraintTopLeft.capOutDataLeaf);

                Boolean makeLeaf = noLongSkinnyTriangles(constraintTopLeft.capOutDataLeaf);
                if (depth < 13 && !makeLeaf) // Note that max depth usually indicates and error in refining the curve due to some near duplicate point.
                {
                    constraintTopLeft.addConstraint(constraintTopLeft.polygonDataLeaf, transitionInfo, depth + 1, false);
                }
                else
                {
                    constraintTopLeft.isLeaf = true;
                    addTransitionInfo(constraintTopLeft.capOutDataLeaf, cornerLL.x, cornerUR.x, cornerLL.y, cornerUR.y, transitionInfo);
                }
            }



            // Top-right quadrant spans midX..right and midY..top.
            cornerLL = new Coord2d(midX, midY);
            cornerUR = new Coord2d(right, top);
            constraintTopRight = new Constraint(cornerLL, cornerUR);
            lowerLeft = new Coord2d(cornerLL.x, cornerLL.y);
            upperRight = new Coord2d(cornerUR.x, cornerLL.y);
            PolygonData polyDataInterim3 = new PolygonData();
            polyDataInterim3.chopPolygonData(polygonData, upperRight, lowerLeft, ChopType.RightChop);

            //LRTB chop
            p1 = new Coord2d(cornerLL.x, cornerUR.y);
            p2 = new Coord2d(cornerLL.x, cornerLL.y);
            constraintTopRight.polygonDataLeaf = new PolygonData();
            constraintTopRight.polygonDataLeaf.chopPolygonData(polyDataInterim3, p2, p1, ChopType.TopChop);
            if (refineChildren)
            {
                constraintTopRight.addConstraint(constraintTopRight.polygonDataLeaf, transitionInfo, depth + 1, false);
            }
            else
            {
                constraintTopRight.capOutDataLeaf = constraintTopRight.polygonDataLeaf.tessellate();

                // tessellation creates lots of triangles with zero area so we should just get rid of them as soon as possible
                constraintTopRight.capOutDataLeaf = removeTrianglesWithZeroArea(constraintTopRight.capOutDataLeaf);

                Boolean makeLeaf = noLongSkinnyTriangles(constraintTopRight.capOutDataLeaf);
                if (depth < 13 && !makeLeaf) // Note that max depth usually indicates and error in refining the curve due to some near duplicate point.
                {
                    constraintTopRight.addConstraint(constraintTopRight.polygonDataLeaf, transitionInfo, depth + 1, false);
                }
                else
                {
                    constraintTopRight.isLeaf = true;
                    addTransitionInfo(constraintTopRight.capOutDataLeaf, cornerLL.x, cornerUR.x, cornerLL.y, cornerUR.y, transitionInfo);
                }
            }

            return;
        }

        /// <summary>
        /// For each leaf, rebuilds capOutDataLeafWithTransitions from capOutDataLeaf. Wherever a
        /// triangle edge runs along the leaf's border, every recorded vertex between its ends
        /// becomes a vertex too, so the meshes of adjacent leaves of different sizes meet at the
        /// same points. Non-leaves just recurse. It needs a sorted transitionInfo and reads
        /// triangleCoords three entries at a time.
        /// </summary>
        void addTransitions(TransitionInfo transitionInfo)
        {
            if (isLeaf)
            {
                // Rebuilt from scratch on every pass. capOutDataLeaf itself never changes, but the
                // vertices added below stay in polygonDataLeaf.vertexData.
                capOutDataLeafWithTransitions = new CapOutData(capOutDataLeaf.planeNormal);
                int index = 0;
                while (index < capOutDataLeaf.triangleCoords.Count)
                {
                    Vector3d p1 = capOutDataLeaf.triangleCoords[index];
                    Vector3d p2 = capOutDataLeaf.triangleCoords[index + 1];
                    Vector3d p3 = capOutDataLeaf.triangleCoords[index + 2];

                    CapPolygon polyIn = new CapPolygon();
                    // The triangle becomes the closed index loop t1, t2, t3, t1 in the leaf's
                    // vertex list.
                    int t1 = polygonDataLeaf.vertexData.addVertex(p1.X, p1.Y);
                    polyIn.indices.Add(t1);
                    int t2 = polygonDataLeaf.vertexData.addVertex(p2.X, p2.Y);
                    polyIn.indices.Add(t2);
                    int t3 = polygonDataLeaf.vertexData.addVertex(p3.X, p3.Y);
                    polyIn.indices.Add(t3);
                    polyIn.indices.Add(t1);

                    CapPolygon polyOut = new CapPolygon();

                    // coord1 starts at the closing vertex t1, so the first step is the zero-length
                    // edge t1 to t1. Each later step emits the far end of its edge. With no
                    // inserted points, polyOut becomes t1, t2, t3, t1.
                    int index1 = polyIn.indices[polyIn.indices.Count - 1];
                    Coord2d coord1 = polygonDataLeaf.vertexData.getVertex(index1);
                    int point1Type = transitionPoint(coord1);
                    // Tracks the index just emitted, so a point shared by two consecutive steps is
                    // not repeated.
                    int lastIndex = -1;
                    for (int m = 0; m < polyIn.indices.Count; m++)
                    {
                        Int32 index2 = polyIn.indices[m];
                        Coord2d coord2 = polygonDataLeaf.vertexData.getVertex(index2);
                        int point2Type = transitionPoint(coord2);

                        // Types 1, 5 and 7 all lie on x = min.x, so an edge between any two of
                        // them runs along the left side. The recorded y values between y1 and y2
                        // are emitted in travel order. Corners belong to two sides: 5 to 6 matches
                        // the bottom test, while 5 to 8 matches none. The first match wins.
                        if ((point1Type == 5 || point1Type == 7 || point1Type == 1) &&
                            ((point2Type == 5 || point2Type == 7 || point2Type == 1))) // both points along left edge
                        {
                            Double y1 = coord1.y;
                            Double y2 = coord2.y;

                            List<double> transitions = (y1 < y2) ?
                                transitionInfo.getAscendingVerticalTransitions(min.x, y1, y2) :
                                transitionInfo.getDescendingVerticalTransitions(min.x, y1, y2);
                            for (int k = 0; k < transitions.Count; k++)
                            {
                                Int32 newIndex = polygonDataLeaf.vertexData.addVertex(min.x, transitions[k]);
                                if (newIndex != lastIndex)
                                {
                                    polyOut.indices.Add(newIndex);
                                }
                                lastIndex = newIndex;
                            }
                        }
                        else if ((point1Type == 6 || point1Type == 8 || point1Type == 2) &&
                            ((point2Type == 6 || point2Type == 8 || point2Type == 2))) // both points along right edge
                        {
                            Double y1 = coord1.y;
                            Double y2 = coord2.y;

                            List<double> transitions = (y1 < y2) ?
                                transitionInfo.getAscendingVerticalTransitions(max.x, y1, y2) :
                                transitionInfo.getDescendingVerticalTransitions(max.x, y1, y2);
                            for (int k = 0; k < transitions.Count; k++)
                            {
                                Int32 newIndex = polygonDataLeaf.vertexData.addVertex(max.x, transitions[k]);
                                if (newIndex != lastIndex)
                                {
                                    polyOut.indices.Add(newIndex);
                                }
                                lastIndex = newIndex;
                            }
                        }
                        else if ((point1Type == 5 || point1Type == 6 || point1Type == 3) &&
                            ((point2Type == 5 || point2Type == 6 || point2Type == 3))) // both points along bottom edge
                        {
                            Double x1 = coord1.x;
                            Double x2 = coord2.x;

                            List<double> transitions = (x1 < x2) ?
                                transitionInfo.getAscendingHorizontalTransitions(min.y, x1, x2) :
                                transitionInfo.getDescendingHorizontalTransitions(min.y, x1, x2);
                            for (int k = 0; k < transitions.Count; k++)
                            {
                                Int32 newIndex = polygonDataLeaf.vertexData.addVertex(transitions[k], min.y);
                                if (newIndex != lastIndex)
                                {
                                    polyOut.indices.Add(newIndex);
                                }
                                lastIndex = newIndex;
                            }
                        }
                        else if ((point1Type == 7 || point1Type == 8 || point1Type == 4) &&
                            ((point2Type == 7 || point2Type == 8 || point2Type == 4))) // both points along top edge
                        {
                            Double x1 = coord1.x;
                            Double x2 = coord2.x;

                            List<double> transitions = (x1 < x2) ?
                                transitionInfo.getAscendingHorizontalTransitions(max.y, x1, x2) :
                                transitionInfo.getDescendingHorizontalTransitions(max.y, x1, x2);
                            for (int k = 0; k < transitions.Count; k++)
                            {
                                Int32 newIndex = polygonDataLeaf.vertexData.addVertex(transitions[k], max.y);
                                if (newIndex != lastIndex)
                                {
                                    polyOut.indices.Add(newIndex);
                                }
                                lastIndex = newIndex;
                            }
                        }
                        else // points not along a common edge, no transitions needed
                        {
                            // Off the border the edge end is emitted as it is.
                            Int32 newIndex = polygonDataLeaf.vertexData.addVertex(coord2.x, coord2.y);
                            if (newIndex != lastIndex)
                            {
                                polyOut.indices.Add(newIndex);
                            }
                            lastIndex = newIndex;
                        }

                        coord1 = coord2;
                        point1Type = point2Type;
                    }
                    if (polyOut.indices.Count == 4) // original triangle plus repeated closing index
                    {
                        capOutDataLeafWithTransitions.triangleCoords.Add(p1);
                        capOutDataLeafWithTransitions.triangleCoords.Add(p2);
                        capOutDataLeafWithTransitions.triangleCoords.Add(p3);
                    }
                    else // add transition triangles
                    {
                        // Otherwise the point loop is fanned from the original triangle's
                        // centroid; (0,0),(3,0),(0,3) gives (1,1). Each triangle is centroid,
                        // previous point, current point, starting with the last point as previous.
                        // Fan triangles get z = 0, while an unchanged triangle keeps its input
                        // coordinates.
                        double sumX = p2.X + p1.X;
                        double sumY = p2.Y + p1.Y;
                        double centroidX = (p3.X + sumX) / 3;
                        double centroidY = (p3.Y + sumY) / 3;

                        int endIndex = polyOut.indices.Count - 1;
                        Int32 lastOutIndex = polyOut.indices[endIndex];
                        Coord2d lastOut = polygonDataLeaf.vertexData.getVertex(lastOutIndex);
                        Double lastOutX = lastOut.x;
                        Double lastOutY = lastOut.y;
                        for (int n = 0; n < polyOut.indices.Count; n++)
                        {
                            Int32 outIndex = polyOut.indices[n];
                            Coord2d outVertex = polygonDataLeaf.vertexData.getVertex(outIndex);
                            Double outX = outVertex.x;
                            Double outY = outVertex.y;
                            capOutDataLeafWithTransitions.triangleCoords.Add(new Vector3d(centroidX, centroidY, 0));
                            capOutDataLeafWithTransitions.triangleCoords.Add(new Vector3d(lastOutX, lastOutY, 0));
                            capOutDataLeafWithTransitions.triangleCoords.Add(new Vector3d(outX, outY, 0));
                            lastOutX = outX;
                            lastOutY = outY;
                        }
                    }

                    index = index + 3;
                }
                // Drops fan triangles with zero area, such as the one between the closing t1 and
                // the first t1, and any with negative area.
                capOutDataLeafWithTransitions = removeTrianglesWithZeroArea(capOutDataLeafWithTransitions);
            }
            else
            {
                constraintBottomLeft.addTransitions(transitionInfo);
                constraintBottomRight.addTransitions(transitionInfo);
                constraintTopLeft.addTransitions(transitionInfo);
                constraintTopRight.addTransitions(transitionInfo);
            }
        }

        //1:left, 2:right, 3:bottom, 4:top, 5:bottom left, 6:bottom right, 7:top left, 8:top right
        int transitionPoint(Coord2d coord)
        {
            // Corners are tested before plain sides so that a corner gets its own code, all with
            // an absolute tolerance of 1e-12. With min (0,0) and max (2,2), (0,0) gives 5, (0,1)
            // gives 1, (1,2) gives 4 and (1,1) gives 0.
            Double xMin = min.x;
            Double yMin = min.y;
            Double xMax = max.x;
            Double yMax = max.y;
            Double xCoord = coord.x;
            Double distLeft = Math.Abs(xCoord - xMin);
            if (distLeft < 1e-12 && Math.Abs(coord.y - yMin) < 1e-12)
            {
                return 5;
            }
            Double distRight = Math.Abs(xCoord - xMax);
            if (distRight < 1e-12 && Math.Abs(coord.y - yMin) < 1e-12)
            {
                return 6;
            }
            if (distLeft < 1e-12 && Math.Abs(coord.y - yMax) < 1e-12)
            {
                return 7;
            }
            if (distRight < 1e-12 && Math.Abs(coord.y - yMax) < 1e-12)
            {
                return 8;
            }
            if (distLeft < 1e-12)
            {
                return 1;
            }
            if (distRight < 1e-12)
            {
                return 2;
            }
            Double yCoord = coord.y;
            if (Math.Abs(yCoord - yMin) < 1e-12)
            {
                return 3;
            }
            if (Math.Abs(yCoord - yMax) < 1e-12)
            {
                return 4;
            }
            return 0;
        }

        /// <summary>
        /// Appends the leaves' transition-rebuilt triangles depth first, in bottom-left,
        /// bottom-right, top-left, top-right order at each level. Every leaf needs
        /// capOutDataLeafWithTransitions, so addTransitions must have run first.
        /// </summary>
        void appendCapOutData(CapOutData allCapOutData)
        {
            if (isLeaf)
            {
                int index = 0;
                while (index < capOutDataLeafWithTransitions.triangleCoords.Count)
                {
                    allCapOutData.triangleCoords.Add(capOutDataLeafWithTransitions.triangleCoords[index]);
                    index = index + 1;
                }
            }
            else
            {
                constraintBottomLeft.appendCapOutData(allCapOutData);
                constraintBottomRight.appendCapOutData(allCapOutData);
                constraintTopLeft.appendCapOutData(allCapOutData);
                constraintTopRight.appendCapOutData(allCapOutData);
            }
        }

        /// <summary>
        /// Returns a new CapOutData with the same plane normal and leaves the input unchanged. Only
        /// triangles with strictly positive signed area are kept, so both degenerate and clockwise
        /// triangles are dropped.
        /// </summary>
        CapOutData removeTrianglesWithZeroArea(CapOutData capOutData)
        {
            CapOutData newCapOutData = new CapOutData(capOutData.planeNormal);
            int index = 0;
            while (index < capOutData.triangleCoords.Count)
            {
                Vector3d p1 = capOutData.triangleCoords[index];
                Vector3d p2 = capOutData.triangleCoords[index + 1];
                Vector3d p3 = capOutData.triangleCoords[index + 2];

                double area = Constraint.signedArea(p1, p2, p3);
                if (area > 0)
                {
                    newCapOutData.triangleCoords.Add(p1);
                    newCapOutData.triangleCoords.Add(p2);
                    newCapOutData.triangleCoords.Add(p3);
                }
                index = index + 3;
            }
            return newCapOutData;
        }

        /// <summary>
        /// Checks every vertex against each of the four sides with tolerance 1e-12. Vertical
        /// entries are keyed by the side's x and store y, horizontal ones the reverse. A corner
        /// vertex is recorded twice, and a vertex shared by several triangles is passed once per
        /// triangle.
        /// </summary>
        void addTransitionInfo(CapOutData capOutData, Double left, Double right, Double bottom, Double top, TransitionInfo transitionInfo)
        {
            int index = 0;
            while (index < capOutData.triangleCoords.Count)
            {
                Vector3d coord = capOutData.triangleCoords[index];

                // If coord is on the left edge add it to the left transition info
                if (Math.Abs(coord.X - left) < 1e-12)
                {
                    transitionInfo.addVertical((Double)(left), coord.Y);
                }

                // If coord is on the right edge add it to the right transition info
                if (Math.Abs(coord.X - right) < 1e-12)
                {
                    transitionInfo.addVertical((Double)(right), coord.Y);
                }

                // If coord is on the bottom edge add it to the bottom transition info
                if (Math.Abs(coord.Y - bottom) < 1e-12)
                {
                    transitionInfo.addHorizontal((Double)(bottom), coord.X);
                }

                // If coord is on the top edge add it to the top transition info
                if (Math.Abs(coord.Y - top) < 1e-12)
                {
                    transitionInfo.addHorizontal((Double)(top), coord.X);
                }

                // Move on to the next vertex
                index = index + 1;
            }
        }

        /// <summary>
        /// Returns false as soon as one triangle has 2*area/maxLength^2 below 0.005. For example,
        /// (0,0),(10,0),(0,0.04) gives 0.4/100.0016, about 0.004, so it fails, while
        /// (0,0),(1,0),(0,1) gives 0.5. Area is signed, so a clockwise triangle always fails. Three
        /// coincident points give NaN, which passes. An empty list returns true.
        /// </summary>
        Boolean noLongSkinnyTriangles(CapOutData capOutData)
        {
            double maxLength = 0.0;

            int index = 0;
            while (index < capOutData.triangleCoords.Count)
            {
                Vector3d p1 = capOutData.triangleCoords[index];
                Vector3d p2 = capOutData.triangleCoords[index + 1];
                Vector3d p3 = capOutData.triangleCoords[index + 2];

                double area = Constraint.signedArea(p1, p2, p3);

                double dx12 = p2.X - p1.X;
                double dy12 = p2.Y - p1.Y;
                double dx23 = p3.X - p2.X;
                double dy23 = p3.Y - p2.Y;
                double dx31 = p1.X - p3.X;
                double dy31 = p1.Y - p3.Y;

                double len12 = Math.Sqrt(dy23 * dy23 + dx23 * dx23);
                double len23 = Math.Sqrt(dy31 * dy31 + dx31 * dx31);

                // Reset for each triangle, so the test uses that triangle's own longest side.
                maxLength = Math.Sqrt(dy12 * dy12 + dx12 * dx12);
                if (len12 > maxLength)
                {
                    maxLength = len12;
                }
                if (len23 > maxLength)
                {
                    maxLength = len23;
                }

                // formula for area of triangle using cross product could be (assuming our polygons are parallel to the x-y plane):
                // 0.5 * sqrt(cross-product squared) = 0.5 * sqrt( [(dy12 * dx13 - dx12 * dy13)^2 + (dx12 * dz13 - dz12 * dx13)^2 + (dy12 * dz13 - dz12 * dy13)^2 )
                // 0.5 * sqrt(cross-product squared) = 0.5 * sqrt( [(dy12 * dx13 - dx12 * dy13)^2 + 0 + 0 )
                // A triangle is considered skinny if the u/maxlen^2 < .005 where u = 2 * area
                if (area * 2.0 / maxLength / maxLength < 0.005)
                {
                    return false;
                }
                index = index + 3;
            }
            return true;
        }
    }
}
