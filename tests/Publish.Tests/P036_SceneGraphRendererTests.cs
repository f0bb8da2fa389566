/*
 * Round-trips the renderer's flat numeric payloads. JsNumberArrayWriter appends values to a double
 * array, and JsNumberArrayReader, built on that array, must read them back in the same order and
 * as the same kinds, because the array carries no type tags. Compound values are spread into their
 * components, and lists and strings go as a count followed by their items.
 * JsNumberArrayStringWriter renders the same sequence as an array literal with invariant number
 * text, JsObjectArrayReader converts mixed strings, booleans and numbers, and Material equality is
 * checked against a colour tolerance.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using SceneGraphRenderer;
using Selmevex.Core.Framework.Utility.Math;
using Xunit;

namespace Publish.Tests
{
    /// <summary>
    /// The renderer's payloads to and from the browser's scene graph: number arrays written and read
    /// back in order, the text form of an array, loosely typed query results, and Material equality.
    /// </summary>
    public class P036_SceneGraphRendererTests
    {
        /// <summary>
        /// Elements 1 to 16 in order, so the order in which the matrix is written can be seen in
        /// the array.
        /// </summary>
        static Matrix4x4 Matrix() => new Matrix4x4(Enumerable.Range(1, 16).Select(i => (double)i).ToList());

        // A string goes as its length and its character codes, the layout of an int array.
        static void WriteString(JsNumberArrayWriter w, string s) => w.WriteIntArray(s.Select(c => (int)c).ToArray());

        [Fact]
        public void NumberArrayWriterAndReaderKeepTheOrder()
        {
            var w = new JsNumberArrayWriter();
            w.WriteBoolean(true);
            w.WriteInt(-7);
            w.WriteFloat(0.25f);
            w.WriteVector3d(new Vector3d(1, 2, 3));
            w.WriteColor(new Color4f(0.5, 0.25, 1, 0.75));
            w.WriteMatrix4x4(Matrix());
            w.WriteIntList(new List<int> { 4, 5 });
            WriteString(w, "Hi");
            // Traced layout: true gives 1, then -7 and 0.25, the vector's 3 components and the
            // colour's 4 (R, G, B, A), so the matrix's 16 start at index 10. From index 26 come
            // the list as count 2 then 4 and 5, and "Hi" as count 2 then codes 72 and 105.
            double[] numbers = w.GetNumberArray();
            Assert.Equal(new double[] { 1, -7, 0.25, 1, 2, 3, 0.5, 0.25, 1, 0.75 }, numbers.Take(10));
            Assert.Equal(Enumerable.Range(1, 16).Select(i => (double)i), numbers.Skip(10).Take(16));
            Assert.Equal(new double[] { 2, 4, 5, 2, 72, 105 }, numbers.Skip(26));

            var r = new JsNumberArrayReader(numbers);
            Assert.True(r.ReadBool());
            Assert.Equal(-7, r.ReadInt());
            // 0.25 is exact in both float and double, so the comparison needs no tolerance.
            Assert.Equal(0.25f, r.ReadFloat());
            Vector3d v = r.ReadVector3d();
            Assert.Equal((1.0, 2.0, 3.0), (v.X, v.Y, v.Z));
            Color4f c = r.ReadColor();
            // The colour comes back as floats; each value here is exact in binary.
            Assert.Equal((0.5f, 0.25f, 1f, 0.75f), (c.R, c.G, c.B, c.A));
            // The matrix is read back element by element as doubles, which the reader allows
            // because nothing in the array marks where the matrix begins.
            for (int i = 1; i <= 16; i++)
                Assert.Equal(i, r.ReadDouble());
            // The list's count is read as a plain int, followed by its elements one by one.
            Assert.Equal(2, r.ReadInt());
            Assert.Equal(4, r.ReadInt());
            Assert.Equal(5, r.ReadInt());
            // ReadString takes the count and character codes that WriteString wrote.
            Assert.Equal("Hi", r.ReadString());
        }

        [Fact]
        public void ReaderTakesAnnotationLayoutAndTextBoxesWithAndWithoutAnchor()
        {
            // Writes one annotation layout record and then two text boxes, field by field in the
            // order the reader takes them.
            var w = new JsNumberArrayWriter();
            w.WriteInt(9);
            w.WriteVector3d(new Vector3d(0, 0, 1));
            w.WriteVector3d(new Vector3d(0, 1, 0));
            w.WriteVector3d(new Vector3d(4, 5, 6));
            w.WriteDouble(20); w.WriteDouble(10);
            w.WriteFloat(15);
            w.WriteVector3d(new Vector3d(7, 8, 9));
            w.WriteBoolean(false);
            foreach (bool anchor in new[] { true, false })
            {
                // Occurrence id 3 for the box with an anchor and 4 for the box without one.
                w.WriteInt(anchor ? 3 : 4);
                foreach (string s in new[] { "box", "arrow", "1", "red", "" })
                    WriteString(w, s);
                // This flag decides whether an anchor vector follows; when it is false nothing is
                // written, so the reader must not read one, or every later field would shift by
                // three numbers.
                w.WriteBoolean(anchor);
                if (anchor)
                    w.WriteVector3d(new Vector3d(1, 1, 1));
                w.WriteDouble(30); w.WriteDouble(40);
                w.WriteFloat(50);
                WriteString(w, "x");
            }
            var r = new JsNumberArrayReader(w.GetNumberArray());

            // The fields come back in write order: id 9, normal, up direction, leader end, box
            // bounds, resize width, text location, force flag.
            var layout = r.ReadAnnotation3dLayoutData();
            Assert.Equal(9, layout.occurrenceId);
            Assert.Equal(1, layout.planeNormal.Z);
            Assert.Equal(1, layout.upDirection.Y);
            Assert.Equal(6, layout.leaderLineEndLocation.Z);
            Assert.Equal((20.0, 10.0), (layout.boxBounds.X, layout.boxBounds.Y));
            Assert.Equal(15f, layout.lastManualResizeWidth);
            Assert.Equal(7, layout.textLocation.X);
            Assert.False(layout.forceBoxSize);

            var withAnchor = r.ReadOverlayTextBoxData();
            var without = r.ReadOverlayTextBoxData();
            Assert.Equal(3, withAnchor.occurrenceId);
            Assert.Equal(new[] { "box", "arrow", "1", "red", "" },
                new[] { withAnchor.textBoxBoxType, withAnchor.textBoxLeaderLineType, withAnchor.textBoxBorderWidth, withAnchor.textBoxBorderColor, withAnchor.textBoxBackgroundColor });
            Assert.True(withAnchor.hasLeaderLine3dAnchorPoint);
            Assert.Equal(1, withAnchor.leaderLine3dAnchorPoint.Y);
            Assert.Equal(4, without.occurrenceId);
            Assert.False(without.hasLeaderLine3dAnchorPoint);
            // Without an anchor the point is left at zero.
            Assert.Equal((0.0, 0.0, 0.0), (without.leaderLine3dAnchorPoint.X, without.leaderLine3dAnchorPoint.Y, without.leaderLine3dAnchorPoint.Z));
            foreach (var box in new[] { withAnchor, without })
            {
                // In both boxes, end takes the two doubles, width the float and richText the last
                // string.
                Assert.Equal((30.0, 40.0, 50f, "x"), (box.end.X, box.end.Y, box.width, box.richText));
            }
        }

        [Fact]
        public void StringWriterGivesAnArrayLiteralWithCountedLists()
        {
            // The thread's culture is set to invariant and restored in finally, so later tests on
            // this thread keep their own.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // An empty writer still gives brackets: "[]".
                Assert.Equal("[]", new JsNumberArrayStringWriter().GetNumberArray());
                var w = new JsNumberArrayStringWriter();
                w.WriteBoolean(false);
                w.WriteFloat(1.5f);
                w.WriteVector2d(new Vector2d(2, 3));
                w.WriteIntList(new List<int> { 5, 7 });
                w.WriteDoubleArray(new double[0]);
                w.WriteColor(new Color4f(1, 0, 0));
                w.WriteMatrix4x4(Matrix());
                // Traced: false gives 0, then 1.5 and the vector's 2 and 3. The list is count 2
                // then 5 and 7, and the empty array is its count 0. The colour is 1, 0, 0 and an
                // alpha of 1 that the constructor supplied, followed by the matrix's 1 to 16.
                Assert.Equal("[0,1.5,2,3,2,5,7,0,1,0,0,1,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16]", w.GetNumberArray());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void StringWriterKeepsTheDecimalPointInACommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE formats decimals with a comma, yet the expected text keeps points, so the
            // writer formats without the current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var w = new JsNumberArrayStringWriter();
                w.WriteDouble(0.5);
                w.WriteVector3d(new Vector3d(1.5, 2, -0.25));
                w.WriteDoubleArray(new[] { 2.5 });
                // The double array writes its count 1 before 2.5.
                Assert.Equal("[0.5,1.5,2,-0.25,1,2.5]", w.GetNumberArray());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ObjectArrayReaderConvertsLooseValues()
        {
            // Traced: "12" is read as 12; true, "false" and 1 are read as booleans (1 gives true);
            // 2.5 is a float and "3" a double; 2 is the list count, so "4" and 6.0 become ints;
            // sixteen numeric strings fill the matrix.
            var values = new List<object> { "12", true, "false", 1, 2.5, "3", 2, "4", 6.0 };
            values.AddRange(Enumerable.Range(1, 16).Select(i => (object)i.ToString(CultureInfo.InvariantCulture)));
            var r = new JsObjectArrayReader(values.ToArray());

            Assert.Equal(12, r.ReadInt());
            Assert.True(r.ReadBool());
            Assert.False(r.ReadBool());
            Assert.True(r.ReadBool());
            Assert.Equal(2.5f, r.ReadFloat());
            Assert.Equal(3.0, r.ReadDouble());
            Assert.Equal(new List<int> { 4, 6 }, r.ReadIntList());
            Matrix4x4 m = r.ReadMatrix4x4();
            // M14 is 4 and M21 is 5, so the sixteen values fill the matrix row by row.
            Assert.Equal((1.0, 4.0, 5.0, 16.0), (m.M11, m.M14, m.M21, m.M44));
        }

        [Fact]
        public void MaterialsAreEqualWithinATolerance()
        {
            var m = new Material(new Color4f(0.5, 0.5, 0.5, 1), false);
            // A colour 0.0009 away still counts as equal and one 0.002 away does not, so the
            // tolerance lies between those. The boolean argument also takes part in equality, and
            // comparing with null gives false.
            Assert.Equal(m, new Material(new Color4f(0.5009, 0.5, 0.5, 1), false));
            Assert.NotEqual(m, new Material(new Color4f(0.502, 0.5, 0.5, 1), false));
            Assert.NotEqual(m, new Material(new Color4f(0.5, 0.5, 0.5, 1), true));
            Assert.False(m.Equals(null));
        }
    }
}
