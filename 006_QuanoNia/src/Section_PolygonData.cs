/*
 * Builds closed cap outlines by cutting polygon outlines along a line. UniquePolygonData cleans
 * raw input rings by dropping repeated inner points and closing each ring on its first index.
 * PolygonData.addCapInData then loads those rings into a deduplicating VertexData as index-pair
 * edges. chopPolygonData clips another PolygonData's edges against the line through two
 * coordinates, keeps the part on the non-positive side, and joins the cut points pairwise along
 * the cut. addConnections then links each vertex to at most two neighbours in CapEdgeConnections,
 * and defineCapPolygons walks those links into CapPolygon index loops, while TransitionInfo
 * separately groups crossing values per horizontal or vertical line.
 */
using Selmevex.Core.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuanoNia
{
    /// <summary>
    /// Adjacency of cap vertex indices: each key holds up to two neighbour indices, and
    /// availableIndices holds the indices no walk has visited yet. Each index is consumed once, by
    /// getNextStartIndex or getNextIndex, so a walk visits it at most once.
    /// </summary>
    internal class CapEdgeConnections
    {
        /// <summary>
        /// Neighbour slots per vertex index: the first neighbour goes in through the
        /// IndexConnections constructor and the second into i1.
        /// </summary>
        private Dictionary<int, IndexConnections> capEdgeConnections;
        /// <summary>
        /// Indices still open for a walk; addConnection fills it and the two getters drain it.
        /// </summary>
        private HashSet<int> availableIndices;

        public CapEdgeConnections()
        {
            capEdgeConnections = new Dictionary<int, IndexConnections>();
            availableIndices = new HashSet<int>();
        }

        /// <summary>
        /// Records value as a neighbour of key. The check treats an i1 other than -1 as a full
        /// second slot, so a third neighbour for the same key throws. Example: edges (4,5), (5,6)
        /// and (5,7) give 5 the neighbours 4 and 6, and then the call for 7 throws.
        /// </summary>
        public void addConnection(int key, int value)
        {
            if (capEdgeConnections.ContainsKey(key))
            {
                if (capEdgeConnections[key].i1 != -1)
                    throw new Exception("Failed to create cross section cap - Error: 0x01");
                capEdgeConnections[key].i1 = value;
            }
            else
            {
                capEdgeConnections.Add(key, new IndexConnections(value));
            }
            if (!availableIndices.Contains(key))
                availableIndices.Add(key);
            if (!availableIndices.Contains(value))
                availableIndices.Add(value);
            // GC.KeepAlive(this), used throughout, only keeps the instance reachable up to that
            // call and changes no data.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Takes any remaining index to start a new loop and removes it so later walks skip it.
        /// HashSet enumeration order decides which index is taken, so loop start points are not
        /// fixed. Returns -1 once every index has been consumed, which ends the outer loop of
        /// defineCapPolygons.
        /// </summary>
        public int getNextStartIndex()
        {
            var nextIndex = -1;
            if (availableIndices.Count > 0)
            {
                var e = availableIndices.GetEnumerator();
                e.MoveNext();
                nextIndex = e.Current;
                availableIndices.Remove(nextIndex);
            }

            GC.KeepAlive(this);
            return nextIndex;
        }

        /* current index already been used, please input the current index to get the next connected index
         */
        public int getNextIndex(int curIndex)
        {
            // Steps from curIndex to a neighbour that is still unvisited, preferring i0, and
            // consumes it. Returns -1 when both neighbours are already taken, which means the loop
            // has closed; an empty -1 slot never matches an available index. curIndex must be a
            // key, or the dictionary indexer throws KeyNotFoundException.
            var nextIndex = -1;
            var indexConnections = capEdgeConnections[curIndex];
            var next0 = indexConnections.i0;
            var next1 = indexConnections.i1;
            if (availableIndices.Contains(next0))
            {
                nextIndex = next0;
                availableIndices.Remove(next0);
            }
            else if (availableIndices.Contains(next1))
            {
                nextIndex = next1;
                availableIndices.Remove(next1);
            }

            GC.KeepAlive(this);
            return nextIndex;
        }
    }

    /// <summary>
    /// One closed cap loop: vertex indices into PolygonData.vertexData, with defineCapPolygons
    /// repeating the start index at the end.
    /// </summary>
    internal class CapPolygon
    {
        public List<int> indices;

        public CapPolygon()
        {
            indices = new List<int>();
        }
    }

    /// <summary>
    /// Collects the loops produced by defineCapPolygons in walk order.
    /// </summary>
    internal class CapPolygons
    {
        public List<CapPolygon> polygonList;

        public CapPolygons()
        {
            polygonList = new List<CapPolygon>();
        }

        public void addPolygon(CapPolygon polygon)
        {
            polygonList.Add(polygon);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Groups crossing values per horizontal or vertical line. Lines are keyed by the value
    /// formatted to ten decimals in the current culture, so values that differ only past that digit
    /// share a key; for example, 0.1 and 0.100000000000004 both map to the key 0.1000000000.
    /// </summary>
    internal class TransitionInfo
    {
        // Horz / Vert Lines, Collect Crossings
        private Dictionary<string, HashSet<double>> horizontalLine;
        private Dictionary<string, HashSet<double>> verticalLine;

        // Horz / Vert Lines, Transition List for Stencil Polygon Tesellation
        private Dictionary<string, List<double>> horizontalLineList;
        private Dictionary<string, List<double>> verticalLineList;

        // Horz / Vert Lines, Lookup of Transition List for Stencil Polygon Tesellation
        private Dictionary<string, Dictionary<string, int>> horizontalLineLookup;
        private Dictionary<string, Dictionary<string, int>> verticalLineLookup;

        public TransitionInfo()
        {
            horizontalLine = new Dictionary<string, HashSet<double>>();
            verticalLine = new Dictionary<string, HashSet<double>>();
            horizontalLineList = new Dictionary<string, List<double>>();
            verticalLineList = new Dictionary<string, List<double>>();
            horizontalLineLookup = new Dictionary<string, Dictionary<string, int>>();
            verticalLineLookup = new Dictionary<string, Dictionary<string, int>>();
        }

        /// <summary>
        /// Adds crossing to the set for the line y = horizonal. The set keeps each exact double
        /// once, while the line key is rounded to ten decimals.
        /// </summary>
        public void addHorizontal(double horizonal, double crossing)
        {
            HashSet<double> crossingList;
            var key = string.Format("{0:0.0000000000}", horizonal);
            if (horizontalLine.ContainsKey(key))
            {
                key = string.Format("{0:0.0000000000}", horizonal);
                crossingList = horizontalLine[key];
            }
            else
            {
                crossingList = new HashSet<double>();
                key = string.Format("{0:0.0000000000}", horizonal);
                horizontalLine.Add(key, crossingList);
            }

            if (!crossingList.Contains(crossing))
                crossingList.Add(crossing);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Same as addHorizontal but for the line x = vertical, in its own dictionary, so a
        /// horizontal and a vertical line with the same value never share crossings.
        /// </summary>
        public void addVertical(double vertical, double crossing)
        {
            HashSet<double> crossingList;
            var key = string.Format("{0:0.0000000000}", vertical);
            if (verticalLine.ContainsKey(key))
            {
                key = string.Format("{0:0.0000000000}", vertical);
                crossingList = verticalLine[key];
            }
            else
            {
                crossingList = new HashSet<double>();
                key = string.Format("{0:0.0000000000}", vertical);
                verticalLine.Add(key, crossingList);
            }

            if (!crossingList.Contains(crossing))
                crossingList.Add(crossing);
            GC.KeepAlive(this);
        }

        /* Special Case where the slope is 0 (y = c)
		*
		* Must return Ascending (x0 -> x1) order
		*/
        public List<double> getAscendingHorizontalTransitions(double line, double min, double max)
        {
            // Maps min and max to positions in the line's sorted list through the lookup table,
            // then copies the inclusive range between them in list order. Example: list [1,2,3,4]
            // with min at position 1 and max at position 3 gives [2,3,4]. If min's position is
            // past max's, the result is empty. A line, min or max with no formatted key makes the
            // indexer throw KeyNotFoundException.
            var transitionList = new List<double>();
            var lineKey = string.Format("{0:0.0000000000}", line);
            var lookupTable = horizontalLineLookup[lineKey];
            var calculatedKey = string.Format("{0:0.0000000000}", line);
            var sortedTransitionList = horizontalLineList[calculatedKey];
            var minKey = string.Format("{0:0.0000000000}", min);
            var startTransitionI = lookupTable[minKey];
            var maxKey = string.Format("{0:0.0000000000}", max);
            var stopTransitionI = lookupTable[maxKey];
            var i = startTransitionI;
            if (startTransitionI <= stopTransitionI)
            {
                do
                {
                    transitionList.Add(sortedTransitionList[i]);
                    i++;
                } while (i <= stopTransitionI);
            }

            GC.KeepAlive(this);
            return transitionList;
        }

        /* Special Case where the slope is 0 (y = c)
		*
		* Must return Descending (x1 -> x0) order
		*/
        public List<double> getDescendingHorizontalTransitions(double line, double max, double min)
        {
            // Mirror of the ascending getter: it starts at max's position and walks down to min's,
            // inclusive. Example: list [1,2,3,4] with max at 3 and min at 1 gives [4,3,2]. An
            // empty list comes back when max's position is below min's.
            var transitionList = new List<double>();
            var calculatedKey = string.Format("{0:0.0000000000}", line);
            var lookupTable = horizontalLineLookup[calculatedKey];
            var calculatedKey2 = string.Format("{0:0.0000000000}", line);
            var sortedTransitionList = horizontalLineList[calculatedKey2];
            var minKey = string.Format("{0:0.0000000000}", min);
            var stopTransitionI = lookupTable[minKey];
            var maxKey = string.Format("{0:0.0000000000}", max);
            var startTransitionI = lookupTable[maxKey];
            var i = startTransitionI;
            if (startTransitionI >= stopTransitionI)
            {
                do
                {
                    transitionList.Add(sortedTransitionList[i]);
                    i--;
                } while (i >= stopTransitionI);
            }

            GC.KeepAlive(this);
            return transitionList;
        }

        /* Special Case where the slope is not 0 (x = c)
		*
		* Must return Ascending (y0 -> y1) order
		*/
        public List<double> getAscendingVerticalTransitions(double line, double min, double max)
        {
            // Vertical counterpart of getAscendingHorizontalTransitions, reading the vertical
            // dictionaries, with the same inclusive range and the same empty and missing-key
            // behaviour.
            var transitionList = new List<double>();
            var lineKey = string.Format("{0:0.0000000000}", line);
            var lookupTable = verticalLineLookup[lineKey];
            var lineKey2 = string.Format("{0:0.0000000000}", line);
            var sortedTransitionList = verticalLineList[lineKey2];
            var minKey = string.Format("{0:0.0000000000}", min);
            var startTransitionI = lookupTable[minKey];
            var maxKey = string.Format("{0:0.0000000000}", max);
            var stopTransitionI = lookupTable[maxKey];
            var i = startTransitionI;
            if (startTransitionI <= stopTransitionI)
            {
                do
                {
                    transitionList.Add(sortedTransitionList[i]);
                    i++;
                } while (i <= stopTransitionI);
            }

            GC.KeepAlive(this);
            return transitionList;
        }

        /* Special Case where the slope is not 0 (x = c)
		*
		* Must return Descending (y1 -> y0) order
		*/
        public List<double> getDescendingVerticalTransitions(double line, double max, double min)
        {
            // Vertical counterpart of getDescendingHorizontalTransitions: it walks from max's
            // position down to min's, inclusive.
            var transitionList = new List<double>();
            var lineKey = string.Format("{0:0.0000000000}", line);
            var lookupTable = verticalLineLookup[lineKey];
            var lineKey2 = string.Format("{0:0.0000000000}", line);
            var sortedTransitionList = verticalLineList[lineKey2];
            var minKey = string.Format("{0:0.0000000000}", min);
            var stopTransitionI = lookupTable[minKey];
            var maxKey = string.Format("{0:0.0000000000}", max);
            var startTransitionI = lookupTable[maxKey];
            var i = startTransitionI;
            if (startTransitionI >= stopTransitionI)
            {
                do
                {
                    transitionList.Add(sortedTransitionList[i]);
                    i--;
                } while (i >= stopTransitionI);
            }

            GC.KeepAlive(this);
            return transitionList;
        }
    }

    /// <summary>
    /// Input coordinates in arrival order. vertexDataList only grows, so indices are stable
    /// positions; vertexData is filled only by the second pass of the UniquePolygonData
    /// constructor.
    /// </summary>
    internal class UniqueVertexData
    {
        public List<UniqueCoord2d> vertexDataList;
        public HashSet<UniqueCoord2d> vertexData;

        public UniqueVertexData()
        {
            vertexDataList = new List<UniqueCoord2d>();
            vertexData = new HashSet<UniqueCoord2d>();
        }

        /// <summary>
        /// Appends without any duplicate check and returns the new position, so each call gives a
        /// fresh index one above the last.
        /// </summary>
        public int addVertex(double x, double y)
        {
            var vertex = new UniqueCoord2d(x, y);
            var i = vertexDataList.Count;
            vertexDataList.Add(vertex);
            GC.KeepAlive(this);
            return i;
        }
    }

    /// <summary>
    /// One cleaned ring as indices into UniqueVertexData.vertexDataList, ending with its first
    /// index again.
    /// </summary>
    internal class UniquePolygon
    {
        public List<int> uniquePolygonCoordIndexList;

        public UniquePolygon()
        {
            uniquePolygonCoordIndexList = new List<int>();
        }

        public void addIndex(int index)
        {
            uniquePolygonCoordIndexList.Add(index);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Turns raw CapInData rings into index rings. Rings with fewer than two points are dropped, so
    /// polygonList can be shorter than capInData.polygons and its positions need not match the
    /// input's.
    /// </summary>
    internal class UniquePolygonData
    {
        public UniqueVertexData vertexData;
        public List<UniquePolygon> polygonList;

        public UniquePolygonData(CapInData capInData)
        {
            vertexData = new UniqueVertexData();
            polygonList = new List<UniquePolygon>();
            var polygonIndex = 0;
            if (0 < capInData.polygons.Count)
                do
                {
                    var vertexDataList = capInData.polygons[polygonIndex];
                    var polygon = new UniquePolygon();
                    if (vertexDataList.Count > 1)
                    {
                        // index0_ holds the ring's first vertex index so the last step can close
                        // the ring on it.
                        var index0_ = 0;
                        double xOld = 0.0;
                        double yOld = 0.0;
                        var i = 0;
                        if (0 < vertexDataList.Count)
                            do
                            {
                                double x = vertexDataList[i].X;
                                double y = vertexDataList[i].Y;
                                // First and Last Coord (i.e Closed polygon), Assume that the polygon defined by the user
                                // will have a 'start' and 'end' vertex, which are the same.
                                var skipVertex = false;
                                // Only inner vertices are checked against the previous one, within
                                // 1e-12. xOld and yOld start from vertex 0, so the first inner
                                // vertex is compared with vertex 0.
                                if (i > 0 && i < vertexDataList.Count - 1)
                                {
                                    var dx = Math.Abs(x - xOld);
                                    var dy = Math.Abs(y - yOld);
                                    // xOld and yOld are updated before the skip test, so a run of
                                    // repeats is compared one step at a time. In A,B,B,B,A, the
                                    // second and third B are each matched with the B before them,
                                    // and both are dropped.
                                    xOld = x;
                                    yOld = y;
                                    if (dx < 1.0E-12 && dy < 1.0E-12)
                                        skipVertex = true;
                                }
                                // Example: input A,B,B,A' gives A index 0 and B index 1, skips the
                                // second B, stores A' as index 2 because the last point is never
                                // checked, then appends index 0, so the ring is [0,1,2,0].
                                if (!skipVertex)
                                {
                                    if (i == 0)
                                    {
                                        var temp00 = vertexData.addVertex(x, y);
                                        polygon.addIndex(temp00);
                                        index0_ = temp00;
                                        xOld = x;
                                        yOld = y;
                                    }
                                    else if (i == vertexDataList.Count - 1)
                                    {
                                        // The closing input point is stored as its own vertex, and
                                        // the ring then gets its first index again, so every kept
                                        // ring ends where it starts.
                                        var temp02 = vertexData.addVertex(x, y);
                                        if (temp02 != index0_)
                                            polygon.addIndex(temp02);
                                        polygon.addIndex(index0_);
                                    }
                                    else
                                    {
                                        var temp01 = vertexData.addVertex(x, y);
                                        polygon.addIndex(temp01);
                                    }
                                }
                                i++;
                            } while (i < vertexDataList.Count);
                        // Only rings with more than one input point reach this list.
                        polygonList.Add(polygon);
                        GC.KeepAlive(this);
                    }
                    polygonIndex++;
                } while (polygonIndex < capInData.polygons.Count);

            // Second pass: registers every stored coordinate in the vertexData set. A coordinate
            // already present, by UniqueCoord2d equality, is shifted in x by 1e-8 until it is no
            // longer present, and the shifted value is what enters the set. Example: three points
            // at (1,2) put about (1,2), (1.00000001,2) and (1.00000002,2) in the set.
            var index1 = 0;
            if (0 < vertexData.vertexDataList.Count)
                do
                {
                    var uniqueCoord2d = vertexData.vertexDataList[index1];
                    if (vertexData.vertexData.Contains(uniqueCoord2d))
                    {
                        uniqueCoord2d.x += 1.0E-08D;
                        if (vertexData.vertexData.Contains(uniqueCoord2d))
                            do
                            {
                                uniqueCoord2d.x += 1.0E-08D;
                            } while (vertexData.vertexData.Contains(uniqueCoord2d));
                        vertexData.vertexData.Add(uniqueCoord2d);
                    }
                    else
                    {
                        vertexData.vertexData.Add(uniqueCoord2d);
                    }
                    index1++;
                } while (index1 < vertexData.vertexDataList.Count);
            GC.KeepAlive(this);
        }

        public void addPolygon(UniquePolygon polygon)
        {
            polygonList.Add(polygon);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Deduplicating vertex store: equal Coord2d values, by Coord2d's own equality, share one
    /// index, and indices count up from 0 in first-seen order.
    /// </summary>
    internal class VertexData
    {
        private List<Coord2d> vertexDataList;
        private Dictionary<Coord2d, int> vertexData;

        public VertexData()
        {
            vertexDataList = new List<Coord2d>();
            vertexData = new Dictionary<Coord2d, int>();
        }

        /// <summary>
        /// Returns the existing index for an equal coordinate, or else assigns the next index. The
        /// dictionary count equals the list length, so the index is also the position in
        /// vertexDataList. Example: adding (0,0), (1,0) and (0,0) returns 0, 1 and 0.
        /// </summary>
        public int addVertex(double x, double y)
        {
            var vertex = new Coord2d(x, y);
            int index;
            if (vertexData.ContainsKey(vertex))
            {
                index = vertexData[vertex];
            }
            else
            {
                index = vertexData.Count;
                vertexData.Add(vertex, index);
                vertexDataList.Add(vertex);
            }

            GC.KeepAlive(this);
            return index;
        }

        /// <summary>
        /// Intersects the infinite line through c0 and c1, written as dy*x + dx*y + det = 0, with
        /// A*x + B*y + C = 0 by Cramer's rule. It stores the point through addVertex, so a repeated
        /// cut reuses its index. The denominator dxA - dyB equals linePosition(c1) -
        /// linePosition(c0); chopPolygonData calls this only when one end is &lt;= 0 and the other
        /// &gt; 0, so the denominator is nonzero there.
        /// </summary>
        public int addVertexIntersection(Coord2d c0, Coord2d c1, double A, double B, double C)
        {
            var x0 = c0.x;
            var y0 = c0.y;
            var x1 = c1.x;
            var y1 = c1.y;
            var dy = y0 - y1;
            var dx = x1 - x0;
            // Example: the cut line A=0, B=1, C=0 (y = 0) and the segment (0,-1) to (0,1) give
            // dy=-2, dx=0 and det=0, so x = 0/2 = 0 and y = 0/-2 = 0, which is the point (0,0).
            var det = (x0 - x1) * y0 + (y1 - y0) * x0;
            var dyB = dy * B;
            var dxA = dx * A;
            var x = (det * B - dx * C) / (dxA - dyB);
            var y = (det * A - dy * C) / (dyB - dxA);
            var index = addVertex(x, y);
            return index;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index that addVertex never handed out.
        /// </summary>
        public Coord2d getVertex(int vertexIndex)
        {
            var vertex = vertexDataList[vertexIndex];
            GC.KeepAlive(this);
            return vertex;
        }
    }

    /// <summary>
    /// A directed edge between two VertexData indices. Start and end may be equal, and
    /// addConnections skips such edges.
    /// </summary>
    internal class PolygonLine
    {
        public int StartIndex;
        public int EndIndex;

        public PolygonLine(int i0, int i1)
        {
            this.StartIndex = i0;
            this.EndIndex = i1;
        }
    }

    /// <summary>
    /// An edge list whose edges need not form a single ring, since chopPolygonData puts every kept
    /// edge from all source polygons into one Polygon.
    /// </summary>
    internal class Polygon
    {
        private List<PolygonLine> lineList;

        public Polygon()
        {
            lineList = new List<PolygonLine>();
        }

        public void addLine(int i0, int i1)
        {
            var polygonLine = new PolygonLine(i0, i1);
            lineList.Add(polygonLine);
            GC.KeepAlive(this);
        }

        public int lineNum()
        {
            var num = lineList.Count;
            GC.KeepAlive(this);
            return num;
        }

        public PolygonLine getLine(int lineIndex)
        {
            var polygonLine = lineList[lineIndex];
            GC.KeepAlive(this);
            return polygonLine;
        }
    }

    /// <summary>
    /// Holds edges over one VertexData, the cut-line coefficients and the resulting cap loops.
    /// capPolygons stays null until chopPolygonData has run.
    /// </summary>
    internal class PolygonData
    {
        private List<Polygon> polygonList;
        /// <summary>
        /// Coefficients of the cut line A*x + B*y + C = 0, set by chopPolygonData. While all three
        /// are 0, linePosition returns 0 for every point.
        /// </summary>
        private double A;
        private double B;
        private double C;
        public VertexData vertexData;
        public CapPolygons capPolygons;

        public PolygonData()
        {
            vertexData = new VertexData();
            polygonList = new List<Polygon>();
        }

        public int polygonNum()
        {
            var num = polygonList.Count;
            GC.KeepAlive(this);
            return num;
        }

        public Polygon getPolygon(int polygonIndex)
        {
            var polygon = polygonList[polygonIndex];
            GC.KeepAlive(this);
            return polygon;
        }

        public void addPolygon(Polygon polygon)
        {
            polygonList.Add(polygon);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Loads the cleaned rings as closed edge chains into vertexData, adding one Polygon per
        /// ring with more than one index. Equal coordinates across rings collapse to one index
        /// here, unlike in UniqueVertexData.
        /// </summary>
        public void addCapInData(CapInData capInData)
        {
            var uniquePolygonData = new UniquePolygonData(capInData);
            var index0 = 0;
            var polygonIndex = 0;
            if (0 < uniquePolygonData.polygonList.Count)
                do
                {
                    var uniquePolygon = uniquePolygonData.polygonList[polygonIndex];
                    var uniquePolygonCoordIndicies = uniquePolygon.uniquePolygonCoordIndexList;
                    var polygon = new Polygon();
                    if (uniquePolygonCoordIndicies.Count > 1)
                    {
                        var uniqueCoordIndex = uniquePolygonCoordIndicies[0];
                        var uniqueCoord = uniquePolygonData.vertexData.vertexDataList[uniqueCoordIndex];
                        // Despite the local names, addVertex receives the stored x first and the
                        // stored y second, so the coordinates are not swapped.
                        var y = uniqueCoord.x;
                        var x = uniqueCoord.y;
                        var index1 = vertexData.addVertex(y, x);
                        index0 = index1;
                        var index = index1;
                        var i = 1;
                        if (1 < uniquePolygon.uniquePolygonCoordIndexList.Count)
                            do
                            {
                                var uniqueCoordIndex2 = uniquePolygonCoordIndicies[i];
                                var uniqueCoord2 = uniquePolygonData.vertexData.vertexDataList[uniqueCoordIndex2];
                                var y2 = uniqueCoord2.x;
                                var x2 = uniqueCoord2.y;
                                index = vertexData.addVertex(y2, x2);
                                polygon.addLine(index0, index);
                                index0 = index;
                                i++;
                            } while (i < uniquePolygon.uniquePolygonCoordIndexList.Count);
                        // The closing edge runs from the last index back to index1. Rings from
                        // UniquePolygonData end on their first coordinate, so this edge starts and
                        // ends at the same index. Example: [0,1,2,0] gives edges (v0,v1), (v1,v2)
                        // and (v2,v0), then (v0,v0), which addConnections ignores.
                        polygon.addLine(index, index1);
                        polygonList.Add(polygon);
                        GC.KeepAlive(this);
                    }
                    polygonIndex++;
                } while (polygonIndex < uniquePolygonData.polygonList.Count);
        }

        /// <summary>
        /// Clips every edge of polygonData against the line from chopCoord0 to chopCoord1, keeping
        /// the part where linePosition &lt;= 0, which is on the line or to the right of the
        /// direction from chopCoord0 to chopCoord1. The kept edges go into this object's vertexData
        /// as one new Polygon. Each edge that crosses the line is cut at the intersection, and the
        /// cut point's x (for X types) or y (for Y types) is recorded. Those values are then paired
        /// to close the cut along the line, and the cap loops are rebuilt from every polygon held
        /// here.
        /// </summary>
        public void chopPolygonData(
            PolygonData polygonData,
            Coord2d chopCoord0,
            Coord2d chopCoord1,
            ChopType chopType)
        {
            var x0 = chopCoord0.x;
            var y0 = chopCoord0.y;
            var x1 = chopCoord1.x;
            var y1 = chopCoord1.y;
            // Example: chopCoord0 (0,0) and chopCoord1 (1,0) give A=0, B=1 and C=0, so
            // linePosition is just y and edges at y <= 0 are kept.
            A = y0 - y1;
            B = x1 - x0;
            C = (x0 - x1) * y0 + (y1 - y0) * x0;
            var array = new double[0];
            var crossingList = new CrossingList();
            var chopPolygon = new Polygon();
            var polygonIndex = 0;
            if (0 < polygonData.polygonNum())
                do
                {
                    var polygon = polygonData.polygonList[polygonIndex];
                    GC.KeepAlive(polygonData);
                    var lineIndex = 0;
                    if (0 < polygon.lineNum())
                        do
                        {
                            var polygonLine = polygon.getLine(lineIndex);
                            var vertexCoordI = polygonData.vertexData.getVertex(polygonLine.StartIndex);
                            var vertexCoordJ = polygonData.vertexData.getVertex(polygonLine.EndIndex);
                            var prevLinePosition = linePosition(vertexCoordI);
                            var curLinePosition = linePosition(vertexCoordJ);
                            // When both ends are on the kept side, the edge is copied unchanged.
                            // When both ends are > 0, no branch matches and the edge is dropped.
                            if (prevLinePosition <= 0.0 && curLinePosition <= 0.0)
                            {
                                var temp1_ = vertexData.addVertex(vertexCoordI.x, vertexCoordI.y);
                                var temp0_2 = vertexData.addVertex(vertexCoordJ.x, vertexCoordJ.y);
                                chopPolygon.addLine(temp1_, temp0_2);
                            }
                            else if (prevLinePosition <= 0.0 && curLinePosition > 0.0)
                            {
                                // The edge leaves the kept side, so the part from its start to the
                                // cut point is kept.
                                var temp1_ = vertexData.addVertex(vertexCoordI.x, vertexCoordI.y);
                                var temp2_ = vertexData.addVertexIntersection(vertexCoordI, vertexCoordJ, A, B, C);
                                chopPolygon.addLine(temp1_, temp2_);
                                var vertexCoord = vertexData.getVertex(temp2_);
                                switch (chopType)
                                {
                                    case ChopType.ChopX:
                                    case ChopType.OpenX:
                                        crossingList.AddCrossing(vertexCoord.x);
                                        break;
                                    case ChopType.ChopY:
                                    case ChopType.OpenY:
                                        crossingList.AddCrossing(vertexCoord.y);
                                        break;
                                }
                            }
                            else if (prevLinePosition > 0.0 && curLinePosition <= 0.0)
                            {
                                // The edge enters the kept side, so the part from the cut point to
                                // its end is kept.
                                var temp1_2 = vertexData.addVertexIntersection(vertexCoordI, vertexCoordJ, A, B, C);
                                int temp0_ = vertexData.addVertex(vertexCoordJ.x, vertexCoordJ.y);
                                chopPolygon.addLine(temp1_2, temp0_);
                                var vertexCoord2 = vertexData.getVertex(temp1_2);
                                switch (chopType)
                                {
                                    case ChopType.ChopX:
                                    case ChopType.OpenX:
                                        crossingList.AddCrossing(vertexCoord2.x);
                                        break;
                                    case ChopType.ChopY:
                                    case ChopType.OpenY:
                                        crossingList.AddCrossing(vertexCoord2.y);
                                        break;
                                }
                            }
                            lineIndex++;
                        } while (lineIndex < polygon.lineNum());
                    polygonIndex++;
                } while (polygonIndex < polygonData.polygonNum());

            // Chop types read the crossings through GetDescendingCrossingArray and Open types
            // through GetAscendingCrossingArray. Any other ChopType leaves the array empty, so no
            // cut-line edges are added.
            switch (chopType)
            {
                case ChopType.ChopX:
                case ChopType.ChopY: array = crossingList.GetDescendingCrossingArray(); break;
                case ChopType.OpenX:
                case ChopType.OpenY: array = crossingList.GetAscendingCrossingArray(); break;
            }

            var arrayIndex = 0;
            var arrayEnd = array.Length;
            if (0 < arrayEnd)
                do
                {
                    // Crossings are joined in consecutive pairs (0,1), (2,3) and so on, each pair
                    // becoming one edge that lies on the cut. With an odd count, the last crossing
                    // has no partner and is skipped. Example: array [5,3,2,1] with ChopX gives
                    // edges (5,y)-(3,y) and (2,y)-(1,y), where y is chopCoord0.y.
                    if (arrayIndex + 1 < arrayEnd)
                    {
                        var crossing1 = array[arrayIndex];
                        var crossing0 = array[arrayIndex + 1];
                        var index = 0;
                        var temp1_3 = 0;
                        switch (chopType)
                        {
                            case ChopType.ChopX:
                            case ChopType.OpenX:
                                // X types place both points at chopCoord0.y and Y types at
                                // chopCoord0.x, whatever the other coordinate of the cut point
                                // was.
                                index = vertexData.addVertex(crossing1, chopCoord0.y);
                                temp1_3 = vertexData.addVertex(crossing0, chopCoord0.y);
                                break;
                            case ChopType.ChopY:
                            case ChopType.OpenY:
                                index = vertexData.addVertex(chopCoord0.x, crossing1);
                                temp1_3 = vertexData.addVertex(chopCoord0.x, crossing0);
                                break;
                        }
                        chopPolygon.addLine(index, temp1_3);
                    }
                    arrayIndex += 2;
                    arrayEnd = array.Length;
                } while (arrayIndex < arrayEnd);
            // The new Polygon joins any polygons already held here, and addConnections reads them
            // all, so edges loaded earlier are linked into the same loops.
            polygonList.Add(chopPolygon);
            GC.KeepAlive(this);
            var capsConnections = addConnections();
            capPolygons = defineCapPolygons(capsConnections);
        }

        /// <summary>
        /// Builds the neighbour map from every non-degenerate edge of every polygon, recording each
        /// edge in both directions so that each vertex ends up with up to two neighbours and every
        /// available index is also a key. An edge with equal ends is skipped, and a vertex touched
        /// by more than two edges makes addConnection throw.
        /// </summary>
        public CapEdgeConnections addConnections()
        {
            var polygonIndex = 0;
            CapEdgeConnections capEdgeConnections = new CapEdgeConnections();
            if (0 < polygonList.Count)
                do
                {
                    var polygon = polygonList[polygonIndex];
                    var lineIndex = 0;
                    if (0 < polygon.lineNum())
                        do
                        {
                            var polygonLine = polygon.getLine(lineIndex);
                            var i0 = polygonLine.StartIndex;
                            var i1 = polygonLine.EndIndex;
                            if (i0 != i1)
                            {
                                capEdgeConnections.addConnection(i0, i1);
                                capEdgeConnections.addConnection(i1, i0);
                            }
                            lineIndex++;
                        } while (lineIndex < polygon.lineNum());
                    polygonIndex++;
                } while (polygonIndex < polygonList.Count);
            GC.KeepAlive(this);
            return capEdgeConnections;
        }

        /// <summary>
        /// Repeatedly takes an unvisited start index, follows unvisited neighbours until none
        /// remain, and closes the loop by repeating the start. Example: edges 0-1, 1-2 and 2-0
        /// starting at 0 give [0,1,2,0]. On the open chain 0-1-2 entered at 1, the walk gives
        /// [1,0,1] and a later start at 2 gives [2,2].
        /// </summary>
        public CapPolygons defineCapPolygons(CapEdgeConnections capEdgeConnections)
        {
            CapPolygons capPolygons_ = new CapPolygons();
            var index0 = capEdgeConnections.getNextStartIndex();
            while (index0 != -1)
            {
                CapPolygon capPolygon = new CapPolygon();
                capPolygon.indices.Add(index0);
                var index = capEdgeConnections.getNextIndex(index0);
                while (index != -1)
                {
                    capPolygon.indices.Add(index);
                    index = capEdgeConnections.getNextIndex(index);
                }
                capPolygon.indices.Add(index0);
                capPolygons_.addPolygon(capPolygon);
                index0 = capEdgeConnections.getNextStartIndex();
            }
            GC.KeepAlive(this);
            return capPolygons_;
        } // End of DefineCapPolygons

        /// <summary>
        /// Signed side test that equals the cross product of (chopCoord1 - chopCoord0) and (coord -
        /// chopCoord0). It is 0 on the cut line, positive to the left of the direction from
        /// chopCoord0 to chopCoord1 and negative to the right.
        /// </summary>
        private double linePosition(Coord2d coord)
        {
            return coord.y * B + coord.x * A + C;
        }
    }
}
