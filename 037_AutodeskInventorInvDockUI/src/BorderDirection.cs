/*
 * Bit flags naming which edges a border lies on; each corner value combines two edge bits.
 */
namespace Autodesk.Inventor.InvDockUI
{
    internal enum BorderDirection
    {
        Left = 0x1,
        Top = 0x2 ,
        Right = 0x4 ,
        Bottom = 0x8 ,

        TopLeft = Top | Left ,
        BottomRight = Bottom | Right ,
        TopRight = Top | Right,
        BottomLeft = Bottom | Left,

        /// <summary>
        /// These two are separate bits, not combinations of the edge flags.
        /// </summary>
        Horizontal = 0x10 ,
        Vertical = 0x20 
    }


 }
