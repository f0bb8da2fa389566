/*
 * Flattens scene values into sequences of numbers and reads them back by position. The two writers
 * append booleans as 1 or 0, plain numbers, vector and color components, sixteen matrix entries
 * row by row, and int lists or arrays prefixed by their length. One writer produces array-literal
 * text and the other a double array. Each reader walks its array with a cursor that only moves
 * forward, so reads must come in the same order and with the same types as the writes. Nothing in
 * the data marks types, and running past the end throws IndexOutOfRangeException.
 */
using Selmevex.Core.Framework;
using Selmevex.Core.Framework.Utility.Math;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SceneGraphRenderer
{
    /// <summary>
    /// Every value is stored as its ToString() text; fractional values use invariant formatting, so
    /// a decimal comma never splits a value. The output is the text of an array literal in write order.
    /// </summary>
    public class JsNumberArrayStringWriter
    {
        /// <summary>
        /// Keeps each value's text in write order; only GetNumberArray reads this list.
        /// </summary>
        private List<string> numbers = new List<string>();

        public void WriteBoolean(bool booleanVal)
        {
            // True becomes 1 and false becomes 0, which JsNumberArrayReader.ReadBool turns back by
            // testing against zero.
            numbers.Add((booleanVal ? 1 : 0).ToString());
        }
        public void WriteInt(int number)
        {
            numbers.Add(number.ToString());
        }
        public void WriteFloat(float number)
        {
            numbers.Add(number.ToString(CultureInfo.InvariantCulture));
        }
        public void WriteDouble(double number)
        {
            numbers.Add(number.ToString(CultureInfo.InvariantCulture));
        }
        public void WriteVector2d(Vector2d vector)
        {
            // The order is X then Y, the order ReadVector2d consumes.
            numbers.Add(vector.X.ToString(CultureInfo.InvariantCulture));
            numbers.Add(vector.Y.ToString(CultureInfo.InvariantCulture));
        }
        public void WriteVector3d(Vector3d vector)
        {
            numbers.Add(vector.X.ToString(CultureInfo.InvariantCulture));
            numbers.Add(vector.Y.ToString(CultureInfo.InvariantCulture));
            numbers.Add(vector.Z.ToString(CultureInfo.InvariantCulture));
        }
        public void WriteColor(Color4f color)
        {
            // The order is R, G, B, A, matching JsNumberArrayReader.ReadColor.
            numbers.Add(color.R.ToString(CultureInfo.InvariantCulture));
            numbers.Add(color.G.ToString(CultureInfo.InvariantCulture));
            numbers.Add(color.B.ToString(CultureInfo.InvariantCulture));
            numbers.Add(color.A.ToString(CultureInfo.InvariantCulture));
        }
        public void WriteMatrix4x4(Matrix4x4 matrix)
        {
            // Emits sixteen entries, first row first; JsObjectArrayReader.ReadMatrix4x4 reads back
            // exactly sixteen values in sequence.
            numbers.Add(matrix.M11.ToString(CultureInfo.InvariantCulture)); numbers.Add(matrix.M12.ToString(CultureInfo.InvariantCulture)); numbers.Add(matrix.M13.ToString(CultureInfo.InvariantCulture)); numbers.Add(matrix.M14.ToString(CultureInfo.InvariantCulture));
            numbers.Add(matrix.M21.ToString(CultureInfo.InvariantCulture)); numbers.Add(matrix.M22.ToString(CultureInfo.InvariantCulture)); numbers.Add(matrix.M23.ToString(CultureInfo.InvariantCulture)); numbers.Add(matrix.M24.ToString(CultureInfo.InvariantCulture));
            numbers.Add(matrix.M31.ToString(CultureInfo.InvariantCulture)); numbers.Add(matrix.M32.ToString(CultureInfo.InvariantCulture)); numbers.Add(matrix.M33.ToString(CultureInfo.InvariantCulture)); numbers.Add(matrix.M34.ToString(CultureInfo.InvariantCulture));
            numbers.Add(matrix.M41.ToString(CultureInfo.InvariantCulture)); numbers.Add(matrix.M42.ToString(CultureInfo.InvariantCulture)); numbers.Add(matrix.M43.ToString(CultureInfo.InvariantCulture)); numbers.Add(matrix.M44.ToString(CultureInfo.InvariantCulture));
        }
        public void WriteIntList(List<int> list)
        {
            // The count prefix tells a reader how many values follow: the list {7, 9} writes 2, 7,
            // 9, and ReadIntList reads the 2 and then two ints.
            numbers.Add(list.Count.ToString());
            foreach (int i in list)
            {
                numbers.Add(i.ToString());
            }
        }
        public void WriteIntArray(int[] array)
        {
            // An empty array writes only the prefix 0.
            numbers.Add(array.Length.ToString());
            foreach (int i in array)
            {
                numbers.Add(i.ToString());
            }
        }
        public void WriteDoubleArray(double[] array)
        {
            numbers.Add(array.Length.ToString());
            foreach (double d in array)
            {
                numbers.Add(d.ToString(CultureInfo.InvariantCulture));
            }
        }
        public string GetNumberArray()
        {
            // Without this case the trim step below would delete the opening bracket and return
            // "]".
            if (numbers.Count == 0)
            {
                return "[]";
            }
            else
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("[");
                foreach (string s in numbers)
                {
                    // Each entry is followed by a comma, and the last comma is removed next, so
                    // the values 1 and 2.5 give "[1,2.5]".
                    builder.Append(s + ",");
                }
                builder.Remove(builder.Length - 1, 1);
                builder.Append("]");
                return builder.ToString();
            }
        }
    }
    /// <summary>
    /// Uses the same value layout as JsNumberArrayStringWriter but keeps each value as a double.
    /// Int and float values widen to double without loss.
    /// </summary>
    public class JsNumberArrayWriter
    {
        private List<double> numbers = new List<double>();

        public void WriteBoolean(bool booleanVal)
        {
            numbers.Add(booleanVal ? 1 : 0);
        }
        public void WriteInt(int number)
        {
            numbers.Add(number);
        }
        public void WriteFloat(float number)
        {
            numbers.Add(number);
        }
        public void WriteDouble(double number)
        {
            numbers.Add(number);
        }
        public void WriteIntList(List<int> list)
        {
            numbers.Add(list.Count);
            foreach (int i in list)
            {
                numbers.Add(i);
            }
        }
        public void WriteVector3d(Vector3d vector)
        {
            numbers.Add(vector.X);
            numbers.Add(vector.Y);
            numbers.Add(vector.Z);
        }
        public void WriteMatrix4x4(Matrix4x4 matrix)
        {
            numbers.Add(matrix.M11); numbers.Add(matrix.M12); numbers.Add(matrix.M13); numbers.Add(matrix.M14);
            numbers.Add(matrix.M21); numbers.Add(matrix.M22); numbers.Add(matrix.M23); numbers.Add(matrix.M24);
            numbers.Add(matrix.M31); numbers.Add(matrix.M32); numbers.Add(matrix.M33); numbers.Add(matrix.M34);
            numbers.Add(matrix.M41); numbers.Add(matrix.M42); numbers.Add(matrix.M43); numbers.Add(matrix.M44);
        }
        public double[] GetNumberArray()
        {
            // ToArray copies the list, so writes made after this call do not change the returned
            // array.
            return numbers.ToArray();
        }
        public void WriteColor(Color4f color)
        {
            numbers.Add(color.R);
            numbers.Add(color.G);
            numbers.Add(color.B);
            numbers.Add(color.A);
        }
        public void WriteIntArray(int[] array)
        {
            numbers.Add(array.Length);
            foreach (int i in array)
            {
                numbers.Add(i);
            }
        }
    }
    /// <summary>
    /// Reads back a double array laid out by the writers above, one value per position.
    /// </summary>
    public class JsNumberArrayReader
    {
        private double[] numberArray;
        /// <summary>
        /// Position of the next unread value. Nothing resets it, so an instance reads its array
        /// once.
        /// </summary>
        private int index = 0;

        public JsNumberArrayReader(double[] numberArray)
        {
            this.numberArray = numberArray;
        }
        public bool ReadBool()
        {
            // Any nonzero value reads as true.
            return (numberArray[index++] == 0d ? false : true);
        }
        public int ReadInt()
        {
            // The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
            return (int)numberArray[index++];
        }
        public string ReadChar()
        {
            // Treats one number as a UTF-16 code; Convert.ToChar throws OverflowException outside
            // 0 to 65535.
            return Convert.ToChar(ReadInt()).ToString();

        }
        public string ReadString()
        {
            // A string is stored as its length followed by one code per character: 3, 97, 98, 99
            // reads as "abc", and a length of 0 or less gives an empty string.
            int length = ReadInt();
            string str = "";
            for (int i = 0; i < length; i++)
            {
                str += ReadChar();
            }
            return str;
        }
        public float ReadFloat()
        {
            return (float)numberArray[index++];
        }
        public double ReadDouble()
        {
            return numberArray[index++];
        }

        public Vector2d ReadVector2d()
        {
            // C# evaluates arguments left to right, so the first value read becomes X.
            return new Vector2d(numberArray[index++], numberArray[index++]);
        }
        public Vector3d ReadVector3d()
        {
            return new Vector3d(numberArray[index++], numberArray[index++], numberArray[index++]);
        }
        public Color4f ReadColor()
        {
            // Arguments are read in order, so the channels come in as R, G, B, A.
            return new Color4f(numberArray[index++], numberArray[index++], numberArray[index++], numberArray[index++]);
        }
        public Annotation3dLayoutData ReadAnnotation3dLayoutData()
        {
            // Consumes a fixed run of 17 numbers: the id 1, three vectors 9, the 2d bounds 2, the
            // width 1, the text location 3, and the flag 1.
            Annotation3dLayoutData ld = new Annotation3dLayoutData();
            ld.occurrenceId = ReadInt();
            ld.planeNormal = ReadVector3d();
            ld.upDirection = ReadVector3d();
            ld.leaderLineEndLocation = ReadVector3d();
            ld.boxBounds = ReadVector2d();
            ld.lastManualResizeWidth = ReadFloat();
            ld.textLocation = ReadVector3d();
            ld.forceBoxSize = ReadBool();
            return ld;
        }

        public OverlayTextBoxData ReadOverlayTextBoxData()
        {
            OverlayTextBoxData data = new OverlayTextBoxData();
            data.occurrenceId = ReadInt();
            // Each of these five fields is a length-prefixed string, so their total size varies.
            data.textBoxBoxType = ReadString();
            data.textBoxLeaderLineType = ReadString();
            data.textBoxBorderWidth = ReadString();
            data.textBoxBorderColor = ReadString();
            data.textBoxBackgroundColor = ReadString();
            data.hasLeaderLine3dAnchorPoint = ReadBool();
            // The three anchor numbers are present only when the flag is nonzero. Otherwise
            // nothing is consumed and a default vector is stored, so the next read starts at the
            // end point.
            data.leaderLine3dAnchorPoint = data.hasLeaderLine3dAnchorPoint ? ReadVector3d() : new Vector3d();
            data.end = ReadVector2d();
            data.width = ReadFloat();
            data.richText = ReadString();
            return data;
        }
    }
    /// <summary>
    /// Reads boxed elements and converts each one with Convert, so it accepts any convertible
    /// element type, not just doubles.
    /// </summary>
    public class JsObjectArrayReader
    {
        private object[] objectArray;
        private int index = 0;

        public JsObjectArrayReader(object[] objectArray)
        {
            this.objectArray = objectArray;
        }
        public bool ReadBool()
        {
            // A numeric element reads as true when it is nonzero.
            return Convert.ToBoolean(objectArray[index++]);
        }
        public int ReadInt()
        {
            // Convert.ToInt32 rounds a double to the nearest integer, with ties going to even, so
            // 2.5 gives 2 and 3.5 gives 4. This differs from the truncating ReadInt in
            // JsNumberArrayReader.
            return Convert.ToInt32(objectArray[index++]);
        }
        public float ReadFloat()
        {
            // Reads at double precision and then narrows to float.
            return (float)Convert.ToDouble(objectArray[index++]);
        }
        public double ReadDouble()
        {
            return Convert.ToDouble(objectArray[index++]);
        }
        public Vector3d ReadVector3d()
        {
            return new Vector3d(ReadDouble(), ReadDouble(), ReadDouble());
        }
        public Matrix4x4 ReadMatrix4x4()
        {
            List<double> values = new List<double>();
            // Reads sixteen consecutive values, the same count the writers' WriteMatrix4x4 emits.
            for (int i = 0; i < 16; i++)
            {
                values.Add(ReadDouble());
            }
            return new Matrix4x4(values);
        }
        public List<int> ReadIntList()
        {
            List<int> result = new List<int>();
            // A count of zero or less gives an empty list and consumes only the prefix.
            int count = ReadInt();
            for(int i = 0; i < count; i++)
            {
                result.Add(ReadInt());
            }
            return result;
        }

    }
}
