/*
 * Holds a font family and a size in device-independent pixels (96 per inch), and converts to and
 * from a System.Drawing font measured in points.
 */
using System.Drawing;

namespace Autodesk.iLogic.RuleEditor
{
    class FontFamilyAndSize
    {
        /// <summary>
        /// 96/72 ≈ 1.333: a 12-point font becomes 16 units, and GetDrawingFontSize turns 16 back
        /// into 12 points.
        /// </summary>
        private const double DpiPerPoint = 96.0 / 72;

        internal string FamilyName { get; set; }
        internal double Size { get; set; }

        internal FontFamilyAndSize(string familyName, double size)
        {
            FamilyName = familyName;
            Size = size;
        }

        internal FontFamilyAndSize(Font font)
        {
            FamilyName = font.FontFamily.Name;
            Size = font.SizeInPoints * DpiPerPoint;
        }

        internal Font AsDrawingFont()
        {
            return new Font(new FontFamily(FamilyName), GetDrawingFontSize(Size), GraphicsUnit.Point);
        }

        internal static float GetDrawingFontSize(double dipSize)
        {
            return (float)(dipSize / DpiPerPoint);
        }
    }
}
